/*
 * Publishing side of an event bus, for any reference-type event.
 */
namespace NoteDeFraisPortable.EventBus
{
	public interface IEventBus
	{
		void PublishEvent<TEvent>(TEvent e) where TEvent : class;
	}
}
