namespace Encore.DataContainers
{
    /// <summary>
    /// Data container of a Functional Outcomes of Sleep Questionnaire.
    /// </summary>
    public class FOSQData : QuestionnaireData
    {
        /// <summary>
        /// Gets or sets the score.
        /// </summary>
        public double Score { get; set; }
    }
}
