namespace Encore.DataContainers
{
    /// <summary>
    /// Data container of a follow-up form.
    /// </summary>
    public class FollowUpData : InteractionData
    {
        /// <summary>
        /// Gets or sets the score.
        /// </summary>
        public int Score { get; set; }
    }
}
