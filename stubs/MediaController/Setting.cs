// Stand-in for Encore.MediaController and the smart-card service behind it (Encore.MediaController.Common): one encoded setting.

namespace Encore.MediaController.Common
{
    /// <summary>
    /// One encoded setting to be written to a medium.
    /// </summary>
    public class Setting
    {
        /// <summary>
        /// The kind of setting.
        /// </summary>
        public MediaControllerSettingType SettingType { get; set; }

        /// <summary>
        /// The encoded data.
        /// </summary>
        public string Data { get; set; }

        /// <summary>
        /// True if the device should erase the setting after using it once.
        /// </summary>
        public bool UseOnce { get; set; }
    }
}
