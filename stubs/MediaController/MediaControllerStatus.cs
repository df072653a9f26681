// Stand-in for Encore.MediaController and the smart-card service behind it (Encore.MediaController.Common): the outcome of a media operation.

namespace Encore.MediaController.Common
{
    /// <summary>
    /// The outcome of writing to a medium.
    /// </summary>
    public enum MediaControllerStatus
    {
        Success,
        CouldNotInitializeMediaController,
        WriteFailed
    }
}
