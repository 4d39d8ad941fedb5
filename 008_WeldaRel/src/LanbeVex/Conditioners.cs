/*
 * Comparison rules decide whether a painter's color applies to a cell, and each rule class carries
 * a fixed integer id, an operator symbol and the type it compares. ConditionerProducer rebuilds a
 * rule from a stored id, lists every rule, and tells which column types can take rules. Every
 * CheckValue receives the cell value first and the reference value second, and for the ordering
 * rules that order decides the answer. Numeric rules parse both sides through
 * ValueToDoubleConverter, date and boolean rules go through DMConverter, and string rules compare
 * the ToString text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;

namespace LanbeVex
{
    /// <summary>
    /// Provide condition to painter depends on the type
    /// </summary>
    public static class ConditionerProducer
    {
        /// <summary>
        /// Provides existing conditioner depending on id
        /// </summary>
        /// <param name="conditionerID"></param>
        /// <returns></returns>
        public static IConditioner Produce(int conditionerID)
        {
            IConditioner conditioner = null;

            // These ids match each class's ConditionerID, so a saved id comes back as an
            // equivalent new instance. Any other id, including 0 from a painter that has no
            // conditioner, returns null.
            switch (conditionerID)
            {
                case 1:
                    conditioner = new ConditionerStringEqual(); break;
                case 2:
                    conditioner = new ConditionerNumericEqual(); break;
                case 3:
                    conditioner = new ConditionerStringContains(); break;
                case 4:
                    conditioner = new ConditionerNumericMore(); break;
                case 5:
                    conditioner = new ConditionerNumericLess(); break;
                case 6:
                    conditioner = new ConditionerBooleanEqual(); break;
                case 7:
                    conditioner = new ConditionerDateTimeLess(); break;
                case 8:
                    conditioner = new ConditionerDateTimeMore(); break;
            }

            return conditioner;
        }

        /// <summary>
        /// Provides conditioners set
        /// </summary>
        /// <returns></returns>
        public static IConditioner[] ProduceSet()
        {
            // Every conditioner appears once here, in a different order from Produce's ids:
            // numeric, then string, then boolean, then date.
            List<IConditioner> _lst = new List<IConditioner>();
                      
            _lst.Add(new ConditionerNumericEqual());            
            _lst.Add(new ConditionerNumericLess());            
            _lst.Add(new ConditionerNumericMore());
            _lst.Add(new ConditionerStringEqual());            
            _lst.Add(new ConditionerStringContains());
            _lst.Add(new ConditionerBooleanEqual());
            _lst.Add(new ConditionerDateTimeLess());           
            _lst.Add(new ConditionerDateTimeMore());

            return _lst.ToArray();
        }

        /// <summary>
        /// Check if type supports conditions
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool IsSupportedType(Type type)
        {
            if (type.Equals(typeof(bool)))
            {
                return true;
            }

            if (ReflectionUtils.IsNumericType(type))
            {
                return true;
            }

            if (type.Equals(typeof(DateTime)))
            {
                return true;
            }
            // Types outside these four groups return false, whereas GetAvailableConditions falls
            // back to string conditioners for them.
            if (type.Equals(typeof(string)))
            {
                return true;
            }

            return false;
        }

        public static bool IsSupportedColumn(DataColumn column)
        {                        
            // A computed column counts as supported whatever its DataType is.
            if (!string.IsNullOrEmpty(column.Expression))
            {
                return true;
            }

            return IsSupportedType(column.DataType);
        }

    }

    /// <summary>
    /// Converts values to double
    /// </summary>
    static class ValueToDoubleConverter
    {
        /// <summary>
        /// Both values are read through ToString and parsed with double.TryParse under the current
        /// culture; for example, 12.5 and "3" give 12.5 and 3. On the first failure the method
        /// returns false, which leaves any later out value at 0.
        /// </summary>
        public static bool Convert(object value1, object value2, out double result1, out double result2)
        {
            result1 = 0;
            result2 = 0;

            //try to parse first value
            if (!double.TryParse(value1.ToString(), out result1))
            {
                return false;
            }

            //try to parse second value
            if (!double.TryParse(value2.ToString(), out result2))
            {
                return false;
            }

            return true;
        }
    }

    class ConditionerStringEqual : IConditioner
    {
        public int ConditionerID
        {
            get { return 1; }
        }

        public string DisplayText
        {
            get { return "="; }
        }

        public Type ComparedType
        {
            get { return typeof(string); }
        }

        public bool CheckValue(object value, object comparedValue)
        {
            // Text is compared under the current culture ignoring case, so "abc" equals "ABC", and
            // values of any type are compared by their ToString text.
            return value.ToString().Equals(comparedValue.ToString(), StringComparison.CurrentCultureIgnoreCase);
        }
        /// <summary>
        /// ToString returns the operator symbol, so any display that calls ToString on a
        /// conditioner shows that symbol.
        /// </summary>
        public override string ToString()
        {
            return DisplayText;
        }
    }
    class ConditionerNumericEqual : IConditioner
    {
        public int ConditionerID
        {
            get { return 2; }
        }

        public string DisplayText
        {
            get { return "="; }
        }

        public Type ComparedType
        {
            get { return typeof(double); }
        }

        public bool CheckValue(object value, object comparedValue)
        {
            double result1, result2;
            if (!ValueToDoubleConverter.Convert(value, comparedValue, out result1, out result2))
            {
                return false;
            }

            // Parsed values must be exactly equal, so 2 and "2.0" match, and a side that cannot be
            // parsed makes the result false instead of throwing.
            if (result1 == result2)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public override string ToString()
        {
            return DisplayText;
        }
    }
    class ConditionerStringContains : IConditioner
    {
        public int ConditionerID
        {
            get { return 3; }
        }

        public string DisplayText
        {
            get { return "(...)"; }
        }

        public Type ComparedType
        {
            get { return typeof(string); }
        }

        public bool CheckValue(object value, object comparedValue)
        {
            // string.Contains is ordinal and case-sensitive, unlike the equality rule, so "Abc"
            // does not contain "a". An empty compared text matches every value.
            return value.ToString().Contains(comparedValue.ToString());
        }

        public override string ToString()
        {
            return DisplayText;
        }
    }
    class ConditionerNumericMore : IConditioner
    {
        public int ConditionerID
        {
            get { return 4; }
        }

        public string DisplayText
        {
            // The symbol reads as value < compared, which matches the check below.
            get { return "<"; }
        }

        public Type ComparedType
        {
            get { return typeof(double); }
        }

        public bool CheckValue(object value, object comparedValue)
        {
            double result1, result2;
            if (!ValueToDoubleConverter.Convert(value, comparedValue, out result1, out result2))
            {
                return false;
            }

            // The result is true when the cell value is below the reference. For example, value 3
            // and compared 5 give 5 > 3, which is true; equal values give false.
            if (result2 > result1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override string ToString()
        {
            return DisplayText;
        }
    }
    class ConditionerNumericLess : IConditioner
    {
        public int ConditionerID
        {
            get { return 5; }
        }

        public string DisplayText
        {
            // The symbol reads as value > compared, which matches the check below.
            get { return ">"; }
        }

        public Type ComparedType
        {
            get { return typeof(double); }
        }

        public bool CheckValue(object value, object comparedValue)
        {
            double result1, result2;
            if (!ValueToDoubleConverter.Convert(value, comparedValue, out result1, out result2))
            {
                return false;
            }

            // This mirrors the check above and is true only when the cell value exceeds the
            // reference, as with value 7 and compared 5.
            if (result2 < result1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public override string ToString()
        {
            return DisplayText;
        }
    }
    class ConditionerBooleanEqual : IConditioner
    {
        public int ConditionerID
        {
            get { return 6; }
        }

        public string DisplayText
        {
            get { return "="; }
        }

        public Type ComparedType
        {
            get { return typeof(bool); }
        }

        public bool CheckValue(object value, object comparedValue)
        {
            // Both sides go through DMConverter before a plain equality test, so whether they
            // match depends on how that converter maps each input.
            bool val = DMConverter.ConvertToBool(value);
            bool compVal = DMConverter.ConvertToBool(comparedValue);

            return val.Equals(compVal);           
        }
        public override string ToString()
        {
            return DisplayText;
        }
    }

    class ConditionerDateTimeLess : IConditioner
    {

        public int ConditionerID
        {
            get { return 7; }
        }

        public string DisplayText
        {
            // The symbol reads as value > compared, in line with the later-date check below.
            get { return ">"; }
        }

        public Type ComparedType
        {
            get { return typeof(DateTime); }
        }

        public bool CheckValue(object value, object comparedValue)
        {
            DateTime dt1 = DMConverter.ConvertToDateTime(value);
            DateTime dt2 = DMConverter.ConvertToDateTime(comparedValue);            

            // True only when the cell date is strictly later than the compared date.
            if (DateTime.Compare(dt1, dt2) > 0)
            {
                return true;
            }
            return false;
        }

        public override string ToString()
        {
            return DisplayText;
        }
    }
    class ConditionerDateTimeMore : IConditioner
    {


        public int ConditionerID
        {
            get { return 8; }
        }

        public string DisplayText
        {
            // The symbol reads as value < compared, in line with the earlier-date check below.
            get { return "<"; }
        }

        public Type ComparedType
        {
            get { return typeof(DateTime); }
        }

        public bool CheckValue(object value, object comparedValue)
        {            
            DateTime dt1 = DMConverter.ConvertToDateTime(value);                                    
            DateTime dt2 = DMConverter.ConvertToDateTime(comparedValue);

            // True only when the cell date is strictly earlier than the compared date, so equal
            // dates do not match.
            if (DateTime.Compare(dt1, dt2) >= 0)
            {
                return false;
            }
            return true;
        }
        public override string ToString()
        {
            return DisplayText;
        }
    }
}
