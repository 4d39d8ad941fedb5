using System.Collections.Generic;

namespace GingerCore
{
    /// <summary>
    /// Two items are equal when their keys are, so items read anew from the same book match.
    /// </summary>
    public class ReferenceItemEqualityComparer : IEqualityComparer<IReferenceItem>
    {
        public bool Equals(IReferenceItem x, IReferenceItem y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }
            return object.Equals(x.KeyValue, y.KeyValue);
        }

        public int GetHashCode(IReferenceItem item)
        {
            if (item == null || item.KeyValue == null)
            {
                return 0;
            }
            return item.KeyValue.GetHashCode();
        }
    }
}
