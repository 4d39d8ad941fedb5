/*
 * Holds the normal and selected back, border and fore colors for painting lexem buttons, plus a
 * fore color for items that do not exist. It converts the set to and from an XML string through
 * GingerCore's ReflectionUtils, passing the UserPropertyAttribute type, which all seven color
 * properties carry. Loading first parses the text and stops before touching any property if
 * parsing fails.
 */
using GingerCore;
using System.Drawing;
using System.Xml;

namespace WeldaRel
{
    public class LexemColorSet
    {
        [UserProperty(false)]
        public Color BackColor { get; set; } = SystemColors.Control;

        [UserProperty(false)]
        public Color BorderColor { get; set; } = SystemColors.ControlDark;

        [UserProperty(false)]
        public Color ForeColor { get; set; } = SystemColors.ControlText;

        [UserProperty(false)]
        public Color SelectedBackColor { get; set; } = SystemColors.Window;

        [UserProperty(false)]
        public Color SelectedBorderColor { get; set; } = SystemColors.ControlDark;

        [UserProperty(false)]
        public Color SelectedForeColor { get; set; } = SystemColors.WindowText;

        /// <summary>
        /// No constructor assigns this property, so every overload keeps its Color.Red initializer.
        /// </summary>
        [UserProperty(false)]
        public Color ForeColorNotExists { get; set; } = Color.Red;

        /// <summary>
        /// Assigns the same system colors as the property initializers, so the result equals a
        /// freshly initialized instance.
        /// </summary>
        public LexemColorSet()
        {
            this.BackColor = SystemColors.Control;

            this.BorderColor = SystemColors.ControlDark;

            this.ForeColor = SystemColors.ControlText;

            this.SelectedBackColor = SystemColors.Window;

            this.SelectedBorderColor = SystemColors.ControlDark;

            this.SelectedForeColor = SystemColors.WindowText;
        }

        /// <summary>
        /// Only the selected back and fore colors come from the arguments. Every other color,
        /// including the selected border, keeps its system default.
        /// </summary>
        public LexemColorSet(Color selectedBackColor, Color selectedForeColor)
        {
            this.BackColor = SystemColors.Control;

            this.BorderColor = SystemColors.ControlDark;

            this.ForeColor = SystemColors.ControlText;

            this.SelectedBackColor = selectedBackColor;

            this.SelectedBorderColor = SystemColors.ControlDark;

            this.SelectedForeColor = selectedForeColor;
        }

        public LexemColorSet(Color backColor, Color borderColor, Color foreColor, Color selectedBackColor, Color selectedBorderColor, Color selectedForeColor)
        {
            this.BackColor = backColor;

            this.BorderColor = borderColor;

            this.ForeColor = foreColor;

            this.SelectedBackColor = selectedBackColor;

            this.SelectedBorderColor = selectedBorderColor;

            this.SelectedForeColor = selectedForeColor;
        }

        public string GetSerializeString()
        {
            // The result is the OuterXml of the document built from the attributed properties,
            // ready to be fed back to SetSerializeString.
            XmlDocument xmlDocument = ReflectionUtils.GetPropertiesXML(this, typeof(UserPropertyAttribute));

            return xmlDocument.OuterXml;
        }

        public void SetSerializeString(string value)
        {
            XmlDocument xmlDocument = new XmlDocument();

            // Malformed text makes LoadXml throw. The catch swallows the error and returns before
            // SetPropertiesFromXML, so the object keeps all its current colors.
            try
            {
                xmlDocument.LoadXml(value);
            }
            catch
            {
                return;
            }

            ReflectionUtils.SetPropertiesFromXML(this, xmlDocument, null);
        }
    }
}
