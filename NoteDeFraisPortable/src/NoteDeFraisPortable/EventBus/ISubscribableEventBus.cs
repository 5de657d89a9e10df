/*
 * Event bus that also accepts listeners, typed only as object.
 */
namespace NoteDeFraisPortable.EventBus
{
	public interface ISubscribableEventBus : IEventBus
	{
		void AddListener(object listener);
	}
}
