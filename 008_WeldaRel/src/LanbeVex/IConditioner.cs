/*
 * Contract for a comparison rule that checks a value against a compared value of a given type.
 */
using System;

namespace LanbeVex
{
    public interface IConditioner
    {
        int ConditionerID { get; }

        String DisplayText { get; }

        Type ComparedType { get; }

        bool CheckValue(Object value, Object comparedValue);
    }
}
