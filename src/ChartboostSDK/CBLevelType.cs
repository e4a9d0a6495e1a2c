/*
 * Kinds of level progress, with explicit values 1 through 5.
 */
namespace ChartboostSDK
{
	public enum CBLevelType
	{
		/// <summary>
		/// Numbering starts at 1, so default(CBLevelType) matches no member.
		/// </summary>
		HIGHEST_LEVEL_REACHED = 1,
		CURRENT_AREA = 2,
		CHARACTER_LEVEL = 3,
		OTHER_SEQUENTIAL = 4,
		OTHER_NONSEQUENTIAL = 5
	}
}
