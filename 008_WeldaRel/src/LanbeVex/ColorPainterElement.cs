using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace LanbeVex
{
    /// <summary>
    /// Descripes painter element
    /// </summary>
    public class ColorPainterElement
    {
        /// <summary>
        /// Stays null until SetConditioner is called. While null, GetColor returns the default
        /// color, CheckValue returns false, ConditionID is 0 and ComparedType is typeof(object).
        /// </summary>
        private IConditioner _conditioner;//conditioner for current element
        private Color _trueColor;

        /// <summary>
        /// Provides conditioner id
        /// return 0 if conditioner was not set
        /// </summary>
        /// <returns></returns>
        private int getConditionID()
        {
            if (_conditioner == null) return 0;
            return _conditioner.ConditionerID;
        }

        /// <summary>
        /// Provides compared type
        /// return typeof(object) if conditioner was not set
        /// </summary>
        /// <returns></returns>
        private Type getComparedType()
        {
            if (_conditioner == null) return typeof(object);
            return _conditioner.ComparedType;
        }

        /// <summary>
        /// Creates new color painter element
        /// </summary>
        public ColorPainterElement()
        {
            // A rule whose color is never set paints in the system window text color.
            _trueColor = SystemColors.WindowText;
        }

        /// <summary>
        /// Sets conditioner
        /// </summary>
        /// <param name="value">Conditioner</param>
        public void SetConditioner(IConditioner value)
        {
            _conditioner = value;
        }

        /// <summary>
        /// Provides current conditioner
        /// return null if it was not set
        /// </summary>
        /// <returns></returns>
        protected IConditioner GetCurrentConditioner()
        {
            return _conditioner;
        }

        //Provide available conditions depends on the type
        public static IConditioner[] GetAvailableConditions(Type dataType)
        {
            List<IConditioner> _lst = new List<IConditioner>();
            // Types are tested in this order: bool, then numeric, then DateTime. Every other type,
            // string or not, gets the string conditioners. Each call returns new instances.
            if (dataType.Equals(typeof(bool)))
            {
                _lst.Add(new ConditionerBooleanEqual());
            }
            else if (ReflectionUtils.IsNumericType(dataType))
            {
                _lst.Add(new ConditionerNumericEqual());
                _lst.Add(new ConditionerNumericLess());
                _lst.Add(new ConditionerNumericMore());
            }
            else if (dataType.Equals(typeof(DateTime)))
            {
                _lst.Add(new ConditionerDateTimeLess());
                _lst.Add(new ConditionerDateTimeMore());
            }
            else
            {
                _lst.Add(new ConditionerStringEqual());
                _lst.Add(new ConditionerStringContains());
            }
            return _lst.ToArray();
        }

        /// <summary>
        /// Check conditions and return appropriate color
        /// </summary>
        /// <param name="currentValue"></param>
        /// <param name="comparedValue"></param>
        /// <param name="defaultColor"></param>
        /// <returns></returns>
        public Color GetColor(object currentValue, object comparedValue, Color defaultColor)
        {
            // With no conditioner the element never changes the color.
            if (_conditioner == null) return defaultColor;

            // The cell value is passed first and the reference value second. The numeric and date
            // conditioners depend on this order.
            if (_conditioner.CheckValue(currentValue, comparedValue))
            {
                return _trueColor;
            }
            else
            {
                return defaultColor;
            }
        }

        /// <summary>
        /// Check conditions
        /// </summary>
        /// <param name="currentValue"></param>
        /// <param name="comparedValue"></param>
        /// <returns></returns>
        public bool CheckValue(object currentValue, object comparedValue)
        {
            if (_conditioner == null) return false;
            return _conditioner.CheckValue(currentValue, comparedValue);
        }

        /// <summary>
        /// Color
        /// </summary>
        public Color Color
        {
            get { return _trueColor; }
            set { _trueColor = value; }
        }

        /// <summary>
        /// Conditioner ID
        /// </summary>
        public int ConditionID
        {
            // 0 is never used as an id by the conditioners here, so it marks "no conditioner".
            get { return getConditionID(); }
        }

        /// <summary>
        /// Compared type 
        /// </summary>
        public Type ComparedType
        {
            get { return getComparedType(); }
        }
    }
}
