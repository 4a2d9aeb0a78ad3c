namespace Bratavo.Solvebex.Definitto
{
	/// <summary>
	/// A build type ID.
	/// </summary>
	/// <seealso cref="PlatformId"/>
	/// <seealso cref="PlatformCategoryId"/>
	/// <seealso cref="BuildCategoryId"/>
	public enum BuildTypeId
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

		// Category-Development

		/// <summary>
		/// Testing build.
		/// </summary>
		Testing = 100,
		/// <summary>
		/// Normal development build.
		/// </summary>
		Development = 200,

		// Category-Release

		/// <summary>
		/// Preview release.
		/// </summary>
		Preview = 300,
		/// <summary>
		/// Real release for consumers.
		/// </summary>
		Release = 400
	}
}
