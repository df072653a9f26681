using Encore.DAL.Publisher.Events;

namespace Encore.DAL.Publisher
{
    /// <summary>
    /// Publishes Encore events.
    /// </summary>
    public interface IEventPublisher
    {
        /// <summary>
        /// Gets the configuration.
        /// </summary>
        PublisherConfiguration Configuration { get; }

        /// <summary>
        /// Publishes an event.
        /// </summary>
        void Publish(EncoreEvent encoreEvent);
    }
}
