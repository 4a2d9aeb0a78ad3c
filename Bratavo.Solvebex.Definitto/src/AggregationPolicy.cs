namespace Bratavo.Solvebex.Definitto
{
    /// <summary>
    /// How to aggregate sub-defines states into a parent's state.
    /// </summary>
    public enum AggregationPolicy
    {
		/// <summary>
		/// All sub-defines must be added to get this one added.
		/// </summary>
		All,
		
		/// <summary>
		/// Any sub-define (even 1) is enough to add this one.
		/// </summary>
		Any
    }
}
