/// <summary>
/// Placement of the iAd banner on screen.
/// </summary>
public enum iAdGravity
{
	/// <summary>
	/// TOP is zero, so an unset gravity places the banner on top.
	/// </summary>
	TOP,
	BOTTOM
}
