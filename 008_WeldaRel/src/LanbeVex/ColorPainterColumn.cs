using System.Drawing;

namespace LanbeVex
{
    /// <summary>
    /// Describes painter element for grid column
    /// </summary>
    public class ColorPainterColumn : ColorPainterElement
    {
        /// <summary>
        /// This is the key the manager files the rule under. It must not be null when the rule is
        /// added to a manager.
        /// </summary>
        private string _formattedColumnName; //Formatted column name        
        /// <summary>
        /// Compared ordinally (case-sensitive) when the manager looks for duplicates, and must be
        /// non-null there.
        /// </summary>
        private string _conditionColumnName; //Name of column of the current or of foreign table, the value of which is compared with reference value        
        /// <summary>
        /// Compared ignoring case when the manager looks for duplicates, and must be non-null
        /// there.
        /// </summary>
        private string _checkExpression; //Check expression

        /// <summary>
        /// Creates new painter for grid
        /// </summary>
        public ColorPainterColumn()
            : base()
        {

        }        

        /// <summary>
        /// Formatted column name
        /// </summary>
        public string FormattedColumnName
        {
            get { return _formattedColumnName; }
            set { _formattedColumnName = value; }
        }

        /// <summary>
        /// Expression Evaluate
        /// </summary>
        public string CheckExpression
        {
            get { return _checkExpression; }
            set { _checkExpression = value; }
        }

        /// <summary>
        /// Name of column of the current or of foreign table, the value of which is compared with reference value
        /// </summary>
        public string ConditionColumnName
        {
            get { return _conditionColumnName; }
            set { _conditionColumnName = value; }
        }

        /// <summary>
        /// Create copy of current objecet
        /// </summary>
        /// <returns></returns>
        public ColorPainterColumn Clone()
        {
            ColorPainterColumn res = new ColorPainterColumn() { 
                FormattedColumnName = this.FormattedColumnName,   
                Color = this.Color,                 
                ConditionColumnName = this.ConditionColumnName,
                CheckExpression = this.CheckExpression
            };
            // The copy shares the same conditioner instance as the source rather than getting a
            // new one.
            res.SetConditioner(this.GetCurrentConditioner());
            return res;
        }

    }
}
