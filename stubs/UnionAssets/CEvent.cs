// Stand-in for UnionAssets' event library: the event type its handlers receive.
namespace UnionAssets.FLE
{
	public class CEvent { }
}
