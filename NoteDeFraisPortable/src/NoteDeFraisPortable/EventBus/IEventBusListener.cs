/*
 * Handler for one event type; it is contravariant, so a handler of a base type also fits.
 */
namespace NoteDeFraisPortable.EventBus
{
	public interface IEventBusListener<in TEvent>
		where TEvent : class
	{
		void OnEvent(TEvent e);
	}
}
