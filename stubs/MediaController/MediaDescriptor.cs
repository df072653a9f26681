// Stand-in for Encore.MediaController and the smart-card service behind it (Encore.MediaController.Common): which medium to write to.

namespace Encore.MediaController.Common
{
    /// <summary>
    /// Identifies a medium: its transport type and its ID.
    /// </summary>
    public class MediaDescriptor
    {
        /// <summary>
        /// The transport type of the medium.
        /// </summary>
        public MCTransportTypes TransportMedia { get; set; }

        /// <summary>
        /// The ID of the medium (here, the folder that stands for the card).
        /// </summary>
        public string MediaID { get; set; }
    }
}
