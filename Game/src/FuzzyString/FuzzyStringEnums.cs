/*
 * Comparison options for fuzzy string matching: which distance or similarity measures to use, plus
 * a match strictness from Strong through Weak, or Manual.
 */
namespace FuzzyString
{
	public enum FuzzyStringComparisonOptions
	{
		UseHammingDistance               = 0,
		UseJaccardDistance               = 1,
		UseJaroDistance                  = 2,
		UseJaroWinklerDistance           = 3,
		UseLevenshteinDistance           = 4,
		UseLongestCommonSubsequence      = 5,
		UseLongestCommonSubstring        = 6,
		UseNormalizedLevenshteinDistance = 7,
		UseOverlapCoefficient            = 8,
		UseRatcliffObershelpSimilarity   = 9,
		UseSorensenDiceDistance          = 10,
		UseTanimotoCoefficient           = 11,
		/// <summary>
		/// CaseSensitive is a modifier rather than a measure, numbered after the twelve measures 0
		/// through 11.
		/// </summary>
		CaseSensitive                    = 12
	}

	public enum FuzzyStringComparisonTolerance
	{
		Strong = 0,
		Normal = 1,
		Weak   = 2,
		Manual = 3
	}
}
