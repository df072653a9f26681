namespace Encore.DataContainers
{
    /// <summary>
    /// One answered question of a questionnaire.
    /// </summary>
    public class Question
    {
        /// <summary>
        /// Gets or sets the question number.
        /// </summary>
        public int QuestionNumber { get; set; }

        /// <summary>
        /// Gets or sets the answer.
        /// </summary>
        public int Answer { get; set; }
    }
}
