/*
 * Null items sort first and two nulls are equal; texts compare in the current culture, and the
 * ordinal key tie-break gives equal texts a fixed order.
 */
using System;
using System.Collections.Generic;

namespace GingerCore
{
    /// <summary>
    /// Orders items by their display text, ignoring case; equal texts by key.
    /// </summary>
    public class ReferenceItemSortComparer : IComparer<IReferenceItem>
    {
        public int Compare(IReferenceItem x, IReferenceItem y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }
            if (x == null)
            {
                return -1;
            }
            if (y == null)
            {
                return 1;
            }
            int result = string.Compare(x.DisplayValue, y.DisplayValue, StringComparison.CurrentCultureIgnoreCase);
            if (result != 0)
            {
                return result;
            }
            // Keys compare as text, not as numbers: with key texts "10" and "9", "10" sorts first
            // because '1' precedes '9'.
            return string.Compare(ValueUtils.ValueToString(x.KeyValue), ValueUtils.ValueToString(y.KeyValue), StringComparison.Ordinal);
        }
    }
}
