using Encore.BL.Infrastructure;

namespace Encore.BL.Interface.ESS
{
    /// <summary>
    /// List of ESS business objects.
    /// </summary>
    public abstract class IESSList : BusinessObjectList<IESS>
    {
    }
}
