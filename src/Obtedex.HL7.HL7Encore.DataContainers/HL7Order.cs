namespace Obtedex.HL7.HL7Encore.DataContainers
{
    /// <summary>
    /// An HL7 order.
    /// </summary>
    public class HL7Order
    {
        /// <summary>
        /// Gets or sets the interaction ID of the order.
        /// </summary>
        public int InteractionID { get; set; }
    }
}
