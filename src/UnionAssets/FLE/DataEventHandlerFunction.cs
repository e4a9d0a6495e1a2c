using UnionAssets.FLE;

namespace UnionAssets.FLE
{
	/// <summary>
	/// Data event handler function. Describe delegate for data events.
	/// </summary>
	public delegate void DataEventHandlerFunction (CEvent e);
}
