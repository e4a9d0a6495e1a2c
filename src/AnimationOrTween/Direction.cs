namespace AnimationOrTween
{
	/// <summary>
	/// Direction for the playback of animations.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward are -1 and 1, so a sign can flip direction.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
