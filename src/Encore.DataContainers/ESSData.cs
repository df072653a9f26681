namespace Encore.DataContainers
{
    /// <summary>
    /// Data container of an Epworth Sleepiness Scale questionnaire.
    /// </summary>
    public class ESSData : QuestionnaireData
    {
        /// <summary>
        /// Gets or sets the score.
        /// </summary>
        public int Score { get; set; }
    }
}
