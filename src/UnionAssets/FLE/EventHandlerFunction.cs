namespace UnionAssets.FLE
{
	/// <summary>
	/// Event handler function. Describe delegate for normal events.
	/// </summary>
	public delegate void EventHandlerFunction ();
}
