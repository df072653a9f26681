namespace Encore.DataContainers
{
    /// <summary>
    /// Data container of a short Functional Outcomes of Sleep Questionnaire.
    /// </summary>
    public class ShortFOSQData : QuestionnaireData
    {
        /// <summary>
        /// Gets or sets the score.
        /// </summary>
        public double Score { get; set; }
    }
}
