namespace AnimationOrTween
{
	/// <summary>
	/// What to do when the object gets enabled.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Zero is the default, so unset fields do nothing on enable.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
