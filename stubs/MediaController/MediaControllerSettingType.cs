// Stand-in for Encore.MediaController and the smart-card service behind it (Encore.MediaController.Common): the kinds of settings a medium holds.

namespace Encore.MediaController.Common
{
    /// <summary>
    /// The kinds of settings written to a medium.
    /// </summary>
    public enum MediaControllerSettingType
    {
        PatientID,
        Patient,
        MaskReminder,
        PatientAlarms,
        InstantMessage
    }
}
