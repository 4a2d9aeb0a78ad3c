using System;
using UnityEngine;

namespace Bratavo.Solvebex.Definitto
{
	/// <summary>
	/// Platform categories are the "platform groups".
	/// </summary>
	[Serializable]
	public sealed class PlatformCategory
	{
		[SerializeField]
		private string _Title;
		/// <summary>
		/// DefinittoSettings finds categories by this Id and returns null when asked for None, so a
		/// category left at None cannot be found.
		/// </summary>
		[SerializeField]
		private PlatformCategoryId _Id;

		/// <summary>
		/// Category ID.
		/// </summary>
		public PlatformCategoryId Id
		{
			get { return _Id; }
		}
	}
}
