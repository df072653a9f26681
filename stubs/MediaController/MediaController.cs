// Stand-in for Encore.MediaController and the smart-card service behind it (a device): the media ID is a folder that stands for the card.

using System.Collections.Generic;
using System.IO;
using System.Text;

using Encore.MediaController.Common;

namespace Encore.MediaController
{
    /// <summary>
    /// Writes settings to a medium, here a folder holding one file per setting.
    /// </summary>
    public class MediaController
    {
        private static readonly Encoding FileEncoding = new UTF8Encoding(false);

        private MediaController()
        {
        }

        /// <summary>
        /// Creates a media controller.
        /// </summary>
        public static MediaController Factory()
        {
            return new MediaController();
        }

        /// <summary>
        /// Deletes every file on the medium.
        /// </summary>
        public void Erase(string mediaID, string pin)
        {
            if (!Directory.Exists(mediaID))
            {
                return;
            }

            foreach (string file in Directory.GetFiles(mediaID))
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Writes one file per setting to the medium and, if asked, reads each back to verify it.
        /// </summary>
        public MediaControllerStatus WriteSettings(string mediaID, List<Setting> settings, bool verify)
        {
            if (!Directory.Exists(mediaID))
            {
                return MediaControllerStatus.WriteFailed;
            }

            try
            {
                foreach (Setting setting in settings)
                {
                    string path = Path.Combine(mediaID, setting.SettingType + ".txt");
                    string data = setting.Data ?? string.Empty;
                    File.WriteAllText(path, data, FileEncoding);

                    if (verify && File.ReadAllText(path, FileEncoding) != data)
                    {
                        return MediaControllerStatus.WriteFailed;
                    }
                }
            }
            catch (IOException)
            {
                return MediaControllerStatus.WriteFailed;
            }

            return MediaControllerStatus.Success;
        }
    }
}
