namespace Bratavo.Solvebex.Definitto
{
	/// <summary>
	/// Build category ID.
	/// </summary>
	/// <seealso cref="PlatformId"/>
	/// <seealso cref="BuildTypeId"/>
	/// <seealso cref="PlatformCategoryId"/>
	public enum BuildCategoryId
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
		/// Any development build.
		/// </summary>
		Development = 100,
		/// <summary>
		/// Release builds.
		/// </summary>
		Release = 200
	}
}
