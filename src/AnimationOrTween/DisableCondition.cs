namespace AnimationOrTween
{
	/// <summary>
	/// What to do after the tween finishes animating.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Values match Direction's signs, pairing each with a playback direction.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
