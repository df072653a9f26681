using System.Collections.Generic;

namespace Encore.DataContainers
{
    /// <summary>
    /// Data container of a questionnaire.
    /// </summary>
    public class QuestionnaireData : InteractionData
    {
        /// <summary>
        /// Gets or sets the answered questions.
        /// </summary>
        public IList<Question> Questions { get; set; } = new List<Question>();

        /// <summary>
        /// Gets or sets the interaction ID of the download that brought the questionnaire.
        /// </summary>
        public int DownloadInteractionID { get; set; }
    }
}
