namespace Bratavo.Solvebex.Definitto
{
	/// <summary>
	/// Platform ID.
	/// </summary>
	/// <seealso cref="BuildTypeId"/>
	/// <seealso cref="PlatformCategoryId"/>
	/// <seealso cref="BuildCategoryId"/>
	public enum PlatformId
	{
		/// <summary>
		/// Reserved for filtering purposes. Not a valid ID for an asset.
		/// </summary>
		All = -2,
		/// <summary>
		/// Reserved for filtering purposes. Not a valid ID for an asset.
		/// </summary>
		Active = -1,
		/// <summary>
		/// Reserved for comparison purposes. To mark unassigned asset.
		/// </summary>
		None,
		/// <summary>
		/// Editor platform.
		/// </summary>
		Editor = 100,

		// Desktop family

		/// <summary>
		/// Hybrid desktop/mobile platform (e.g. Windows 8 UWP apps).
		/// </summary>
		WindowsStore = 200,
		/// <summary>
		/// Windows desktop, where <c>UNITY_STANDALONE_WIN</c> is defined.
		/// </summary>
		Windows = 300,
		/// <summary>
		/// Mac OSX.
		/// </summary>
		MacOSX = 301,
		/// <summary>
		/// Linux desktop.
		/// </summary>
		Linux = 302,

		// Mobile family
		
		/// <summary>
		/// iOS mobile platform.
		/// </summary>
		iOS = 400,
		/// <summary>
		/// Android mobile platform.
		/// </summary>
		Android = 401,
		/// <summary>
		/// Windows Phone 8.
		/// </summary>
		WindowsPhone8 = 402,
		/// <summary>
		/// BlackBerry.
		/// </summary>
		BlackBerry = 403,
		/// <summary>
		/// Tizen.
		/// </summary>
		Tizen = 404,
		/// <summary>
		/// Nintendo 3DS.
		/// </summary>
		Nintendo3DS = 500,
		/// <summary>
		/// Sony PlayStation Vita.
		/// </summary>
		PlayStationVita = 501,
		
		// Console family
		
		/// <summary>
		/// Nintendo Wii U.
		/// </summary>
		WiiU = 600,
		/// <summary>
		/// Microsoft Xbox 360.
		/// </summary>
		Xbox360 = 601,
		/// <summary>
		/// Microsoft Xbox One.
		/// </summary>
		XboxOne = 602,
		/// <summary>
		/// Sony PlayStation 3.
		/// </summary>
		PlayStation3 = 603,
		/// <summary>
		/// Sony PlayStation 4.
		/// </summary>
		PlayStation4 = 604,

        // Other platforms

        /// <summary>
        /// WebGL platform.
        /// </summary>
        WebGL = 700,
        /// <summary>
        /// Web Player platform.
        /// </summary>
        WebPlayer = 701,

        /// <summary>
        /// Apple TV platform.
        /// </summary>
        tvOS = 800,
        /// <summary>
        /// Samsung Smart TV platform.
        /// </summary>
        SamsungSmartTV = 801
    }
}
