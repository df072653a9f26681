namespace Encore.DataContainers.Security
{
    /// <summary>
    /// Countries and territories.
    /// </summary>
    public enum GeopoliticalArea
    {
        US,
        FR,
        GF,
        GP,
        MQ,
        RE
    }
}
