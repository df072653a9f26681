namespace Encore.DataContainers.Prescription
{
    /// <summary>
    /// Therapy modes; each value is the therapy mode's database ID.
    /// </summary>
    public enum UnitModes
    {
        CPAP = 1,
        AutoNasalCPAP,
        AutoBiLevelST,
        AutoAdvance,
        AutoAdvanceST,
        BackUpA30,
        BackUpA30ST,
        BackUpA40,
        BackUpA40ST,
        BackUpE30,
        BiLevelASTEzStart
    }
}
