namespace Encore.Exception
{
    /// <summary>
    /// An error of the Encore business logic.
    /// </summary>
    public class EncoreNetException : System.Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EncoreNetException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public EncoreNetException(string message)
            : base(message)
        {
        }
    }
}
