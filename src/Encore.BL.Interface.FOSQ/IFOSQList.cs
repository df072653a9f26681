using Encore.BL.Infrastructure;

namespace Encore.BL.Interface.FOSQ
{
    /// <summary>
    /// List of FOSQ business objects.
    /// </summary>
    public abstract class IFOSQList : BusinessObjectList<IFOSQ>
    {
    }
}
