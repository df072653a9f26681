namespace Encore.DataContainers
{
    /// <summary>
    /// Types of interaction.
    /// </summary>
    public enum InteractionTypes
    {
        FOSQ
    }
}
