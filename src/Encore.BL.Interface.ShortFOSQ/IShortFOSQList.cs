using Encore.BL.Infrastructure;

namespace Encore.BL.Interface.ShortFOSQ
{
    /// <summary>
    /// List of ShortFOSQ business objects.
    /// </summary>
    public abstract class IShortFOSQList : BusinessObjectList<IShortFOSQ>
    {
    }
}
