/*
 * Bound to GlobalEventDispatcher; broadcasts DispatchedEvent values to listeners typed only as
 * object.
 */
namespace BranoVex.EventDispatcher
{
	[CmnTools.Suice.ImplementedBy(typeof(GlobalEventDispatcher))]
	public interface IGlobalEventDispatcher
	{
		void BroadcastEvent(DispatchedEvent ev);
		void AddListener(object listener);
		void RemoveListener(object listener);
	}
}
