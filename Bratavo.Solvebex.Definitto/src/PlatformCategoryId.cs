namespace Bratavo.Solvebex.Definitto
{
	/// <summary>
	/// Platform category ID.
	/// </summary>
	/// <seealso cref="PlatformId"/>
	/// <seealso cref="BuildTypeId"/>
	/// <seealso cref="BuildCategoryId"/>
	public enum PlatformCategoryId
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
		Hybrid = 200,
		/// <summary>
		/// Desktop platforms (e.g. Windows).
		/// </summary>
		Desktop = 300,

		// Mobile family
		
		/// <summary>
		/// Mobile platform (e.g. Android).
		/// </summary>
		Mobile = 400,
		/// <summary>
		/// Handheld console (e.g. PS Vita, Nintendo 3DS).
		/// </summary>
		HandheldConsole = 500,
		
		// Console family
		
		/// <summary>
		/// Console connected to a TV or something similar (e.g. Xbox One).
		/// </summary>
		HomeConsole = 600,

        // Other platforms

        /// <summary>
        /// Web platform (e.g. WebGL).
        /// </summary>
        Web = 700,
        /// <summary>
        /// TV platform (e.g. tvOS).
        /// </summary>
        TV = 800
    }
}
