/*
 * Holds ObjectTypeItem entries keyed by SubIndex; adding a duplicate SubIndex throws
 * ArgumentException.
 */
using System.Collections.ObjectModel;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
    public class ObjectTypeItemCollection : KeyedCollection<uint, ObjectTypeItem>
    {
        protected override uint GetKeyForItem(ObjectTypeItem item)
        {
            return item.SubIndex;
        }
    }
}
