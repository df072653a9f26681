namespace Encore.Exception
{
    /// <summary>
    /// A modem could not be commissioned.
    /// </summary>
    public class ModemCommissioningException : EncoreNetException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ModemCommissioningException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public ModemCommissioningException(string message)
            : base(message)
        {
        }
    }
}
