// Stand-in for Encore.MediaController and the smart-card service behind it (Encore.MediaController.Common): the transport media.

namespace Encore.MediaController.Common
{
    /// <summary>
    /// The media a prescription can travel on.
    /// </summary>
    public enum MCTransportTypes
    {
        Unknown,
        Direct,
        SDCard,
        Modem,
        SmartCard,
        EP2Import,
        SleepMapper
    }
}
