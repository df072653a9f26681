// Stand-in for the Encore framework event publisher: records each published event in Database.PublishedEvents.
using Encore.DAL.Publisher.Events;
using Encore.DAL.SqlServer;

namespace Encore.DAL.Publisher
{
    /// <summary>
    /// An enabled publisher that records each event, in order.
    /// </summary>
    public class FrameworkEventPublisher : IEventPublisher
    {
        /// <summary>
        /// The configuration, enabled.
        /// </summary>
        public PublisherConfiguration Configuration { get; } = new PublisherConfiguration { IsEnabled = true };

        /// <summary>
        /// Records the event.
        /// </summary>
        public void Publish(EncoreEvent encoreEvent)
        {
            Database.PublishedEvents.Add(encoreEvent);
        }
    }
}
