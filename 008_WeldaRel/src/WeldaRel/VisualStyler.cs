/*
 * Holds the application's user-adjustable look (colors, a font and several behaviour flags) and
 * pushes it onto WinForms forms, buttons, grids and arbitrary controls. Every property marked with
 * UserPropertyAttribute is the unit of persistence: Save writes those properties as one
 * "Name=Value;Name=Value" line and Load reads such a line back by matching property names through
 * reflection. The font is kept apart from that set and must be supplied through SetFont before any
 * Apply method that reads it. The static TryGetVisualStyler overloads find the styler that the
 * WinForms visual component manager holds, starting from an app manager or from a data collection.
 */
using System;
using System.Linq;
using System.Text;

using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.IO;
using System.ComponentModel;
using GingerCore;

namespace WeldaRel
{
    /// <summary>
    /// Стилизатор визуальный параметров приложения
    /// </summary>
    [Serializable]
    public class VisualStyler
    {
        /// <summary>
        /// Starts from system and named colors so a styler is usable before Load runs; the bool
        /// flags are not set here and so start false, which leaves OK/Cancel button styling off
        /// until UseFormatOkCancel is switched on.
        /// </summary>
        public VisualStyler()
        {
            ControlBackColor = SystemColors.Control;
            ControlForeColor = SystemColors.ControlText;
            ControlBorderColor = SystemColors.ControlDark;

            GridBackColor = SystemColors.Window;
            GridForeColor = SystemColors.WindowText;

            GridCurrentRowBackColor = Color.AliceBlue;
            GridCurrentRowForeColor = Color.Black;

            GridCurrentCellBackColor = SystemColors.Highlight;
            GridCurrentCellForeColor = SystemColors.HighlightText;

            GridCurrentCellBackColorReadOnly = Color.LightBlue;
            GridCurrentCellBackForeColorReadOnly = Color.Black;

            DocumentBackColorReadOnly = Color.LightPink;
            DocumentBackColorEditable = Color.AliceBlue;

            OKButtonForeColor = SystemColors.ControlText;
            OKButtonBackColor = Color.LightGreen;
            OKButtonBorderColor = Color.Green;
            OKButtonDownColor = Color.DarkGreen;

            CancelButtonForeColor = SystemColors.ControlText;
            CancelButtonBackColor = Color.LightPink;
            CancelButtonBorderColor = Color.Red;
            CancelButtonDownColor = Color.DarkRed;
        }


        #region VisualStyler SetProperties


        /// <summary>
        /// Фон контролов
        /// </summary>
        [UserPropertyAttribute(true)]
        [Category("Элементы управления")]
        [DisplayName("Фон элемента управления")]
        [Description("Цвет фона элементов управления, таких как заголовки таблицы")]
        public Color ControlBackColor { get; set; }

        /// <summary>
        /// Текст контролов
        /// </summary>
        [UserPropertyAttribute(true)]
        [Category("Элементы управления")]
        [DisplayName("Текст элемента управления")]
        [Description("Цвет текста элементов управления, таких как заголовки таблицы")]
        public Color ControlForeColor { get; set; }

        /// <summary>
        /// Gates ApplyOKButton and ApplyCancelButton: while false, both return at once and the
        /// buttons keep their own look.
        /// </summary>
        [UserPropertyAttribute(true)]
        [Category("Элементы управления")]
        [DisplayName("Выделать кнопки действия")]
        [Description("Выделять цветом кнопки подтверждения и отмены в диалогах")]
        public bool UseFormatOkCancel { get; set; }

        /// <summary>
        /// Фон кнопки отмена
        /// </summary>
        [UserPropertyAttribute(true)]
        [Category("Элементы управления")]
        [DisplayName("Фон кнопки отмены")]
        [Description("Цвет фона кнопки отмены")]
        public Color CancelButtonBackColor { get; set; }

        /// <summary>
        /// Граница кнопки отмена
        /// </summary>
        [UserPropertyAttribute(true)]
        [Category("Элементы управления")]
        [DisplayName("Граница кнопки отмены")]
        [Description("Цвет границы кнопки отмены")]
        public Color CancelButtonBorderColor { get; set; }

        /// <summary>
        /// Нажатие кнопки отмена
        /// </summary>
        [UserPropertyAttribute(true)]
        [Category("Элементы управления")]
        [DisplayName("Нажатие кнопки отмены")]
        [Description("Цвет подсветки нажатия кнопки отмены")]
        public Color CancelButtonDownColor { get; set; }

        /// <summary>
        /// Текст кнопки отмена
        /// </summary>
        [UserPropertyAttribute(true)]
        [Category("Элементы управления")]
        [DisplayName("Текст кнопки отмены")]
        [Description("Цвет текста кнопки отмены")]
        public Color CancelButtonForeColor { get; set; }

        /// <summary>
        /// Фон кнопки ОК
        /// </summary>
        [UserPropertyAttribute(true)]
        [Category("Элементы управления")]
        [DisplayName("Фон кнопки ОК")]
        [Description("Цвет фона кнопки подтверждения")]
        public Color OKButtonBackColor { get; set; }

        /// <summary>
        /// Граница кнопки ОК
        /// </summary>
        [UserPropertyAttribute(true)]
        [Category("Элементы управления")]
        [DisplayName("Граница кнопки ОК")]
        [Description("Цвет границы кнопки подтверждения")]
        public Color OKButtonBorderColor { get; set; }

        /// <summary>
        /// Нажатие кнопки ОК
        /// </summary>
        [UserPropertyAttribute(true)]
        [Category("Элементы управления")]
        [DisplayName("Нажатие кнопки ОК")]
        [Description("Цвет подсветки нажатия кнопки подтверждения")]
        public Color OKButtonDownColor { get; set; }

        /// <summary>
        /// Текст кнопки ОК
        /// </summary>
        [UserPropertyAttribute(true)]
        [Category("Элементы управления")]
        [DisplayName("Текст кнопки ОК")]
        [Description("Цвет текста кнопки подтверждения")]
        public Color OKButtonForeColor { get; set; }

        /// <summary>
        /// Граница элемента управления
        /// </summary>
        [UserPropertyAttribute(true)]
        [Category("Элементы управления")]
        [DisplayName("Граница элемента управления")]
        [Description("Цвет фона элементов управления, таких как заголовки таблицы")]
        public Color ControlBorderColor { get; set; }

        /// <summary>
        /// Fон пустых ячеек таблицы
        /// </summary>
        [UserPropertyAttribute(true)]
        [Category("Таблицы")]
        [DisplayName("Фон таблицы")]
        [Description("Общий цвет фона ячеек таблицы")]
        public Color GridBackColor { get; set; }
        /// <summary>
        /// Текст ячеек таблицы
        /// </summary>
        [UserPropertyAttribute(true)]
        [Category("Таблицы")]
        [DisplayName("Текст таблицы")]
        [Description("Общий цвет текста ячеек таблицы")]
        public Color GridForeColor { get; set; }

        /// <summary>
        /// Оформление из стилей ОС
        /// </summary>
        [UserPropertyAttribute(true)]
        [Category("Таблицы")]
        [DisplayName("Системный стиль таблицы")]
        [Description("Использовать стиль операционной системы для отрисовки заголовков таблицы")]
        public bool EnableVisualStylesInGridHeaders { get; set; }

        /// <summary>
        /// Only stored here and carried through Save and Load like the other flagged properties;
        /// none of this class's Apply methods reads it.
        /// </summary>
        [UserPropertyAttribute(true)]
        [Category("Списки")]
        [DisplayName("Упрощенный стиль")]
        [Description("Всегда использовать упрощенную отрисовку списков (для  слабых машин или совместимости с ОС).")]
        public bool DisableOwnerDrawList { get; set; }

        /// <summary>
        /// Фон текущей записи в таблице
        /// </summary>
        [UserPropertyAttribute(true)]
        [Category("Таблицы")]
        [DisplayName("Фон текущей строки в таблице")]
        [Description("Цвет фона ячеек в текущей строке таблицы")]
        public Color GridCurrentRowBackColor { get; set; }

        /// <summary>
        /// Фон записи в активной в настоящий момент таблице
        /// </summary>
        [UserPropertyAttribute(true)]
        [Category("Таблицы")]
        [DisplayName("Текст текущей строки в таблице")]
        [Description("Цвет текста ячеек в текущей строке таблицы")]
        public Color GridCurrentRowForeColor { get; set; }

        /// <summary>
        /// Фон выбранный ячейки и строки
        /// </summary>
        [UserPropertyAttribute(true)]
        [Category("Таблицы")]
        [DisplayName("Фон текущей редактируемой ячейки в таблице")]
        [Description("Цвет фона текущей ячейки таблиы, если она редактируемая")]
        public Color GridCurrentCellBackColor { get; set; }

        /// <summary>
        /// Ручка выбранный ячейки и строки
        /// </summary>
        [UserPropertyAttribute(true)]
        [Category("Таблицы")]
        [DisplayName("Текст текущей редактируемой ячейки в таблице")]
        [Description("Цвет текста текущей ячейки таблиы, если она редактируемая")]
        public Color GridCurrentCellForeColor { get; set; }

        /// <summary>
        /// Фон выбранный ячейки
        /// </summary>
        [UserPropertyAttribute(true)]
        [Category("Таблицы")]
        [DisplayName("Фон текущей ячейки только для чтения в таблице")]
        [Description("Цвет фона текущей ячейки таблиы, если она доступна только для чтения")]
        public Color GridCurrentCellBackColorReadOnly { get; set; }

        /// <summary>
        /// Ручка выбранный ячейки и строки
        /// </summary>
        [UserPropertyAttribute(true)]
        [Category("Таблицы")]
        [DisplayName("Текст текущей ячейки только для чтения в таблице")]
        [Description("Цвет текста текущей ячейки таблиы, если она доступна только для чтения")]
        public Color GridCurrentCellBackForeColorReadOnly { get; set; }

        /// <summary>
        /// Фон поля содержимого документа без разрешения на редактирование
        /// </summary>
        [UserPropertyAttribute(true)]
        [Category("Документы")]
        [DisplayName("Фон документа только для чтения")]
        [Description("Цвет фона документа, доступного только для чтения")]
        public Color DocumentBackColorReadOnly { get; set; }

        /// <summary>
        /// Фон поля содержимого документа с разрешением на редактирование
        /// </summary>
        [UserPropertyAttribute(true)]
        [Category("Документы")]
        [DisplayName("Фон документа")]
        [Description("Цвет фона документа, доступного для редактирования")]
        public Color DocumentBackColorEditable { get; set; }

        /// <summary>
        /// Показывать кнопку удаления вместе с другими в стандартной панели инструметов редактора документа
        /// </summary>
        [UserPropertyAttribute(true)]
        [Category("Документы")]
        [DisplayName("Кнопка удаления")]
        [Description("Кнопку 'Уничтожить' показывать вместе с другими, иначе отдельно в правом верхнем углу")]
        public bool DocumentDeleteButtonInCommonToolbar { get; set; }

        /// <summary>
        /// Возвращаться по tab из контрола кнопка Enter при вводе значения в параметры диалогового окна
        /// </summary>
        [UserPropertyAttribute(true)]
        [Category("Поведение")]
        [DisplayName("Переход по Enter")]
        [Description("При нажатии кнопки Enter на элемент в диалоговом окне с параметрами фокус перейдет на следующий элемент")]
        public bool ReturnAsTab { get; set; }


        /// <summary>
        /// Has no UserPropertyAttribute and no setter, so Save never writes it and Load never sets
        /// it; it stays null until SetFont is called with a non-null font.
        /// </summary>
        [Browsable(false)]
        public Font Font { get { return _font; } }

        /// <summary>
        /// Применить все настройки к произвольному контролу,
        /// устанвливает цвета свойств шрифта
        /// </summary>
        /// <param name="c">Любой контрол из списка доступных контролов Windows Forms</param>
        public void ApplyControl(Control c)
        {
            // Form, control and header colors all share the ControlBackColor/ControlForeColor
            // pair, so one change to it restyles every one of these surfaces.
            c.BackColor = ControlBackColor;
            c.ForeColor = ControlForeColor;
            c.Font = Font;
        }

        /// <summary>
        /// Установить оформление для кнопки подтверждения
        /// </summary>
        /// <param name="btn"></param>
        public void ApplyOKButton(Button btn)
        {
            // A false flag leaves the button unchanged; nothing here resets a button that was
            // styled while the flag was true.
            if (!UseFormatOkCancel)
                return;
            
            // Flat style is required for the FlatAppearance colors below to take effect on a
            // WinForms button.
            btn.FlatStyle = FlatStyle.Flat;
            btn.FlatAppearance.BorderColor = OKButtonBorderColor;
            // Hovering shows the border color as the fill, so the border and the hover fill always
            // match.
            btn.FlatAppearance.MouseOverBackColor = OKButtonBorderColor;
            btn.FlatAppearance.MouseDownBackColor = OKButtonDownColor;
            btn.BackColor = OKButtonBackColor;
            btn.ForeColor = OKButtonForeColor;
            btn.FlatAppearance.BorderSize = 1;

        }

        /// <summary>
        /// Установить оформление для кнопки отмены
        /// </summary>
        /// <param name="btn"></param>
        public void ApplyCancelButton(Button btn)
        {
            // Mirrors ApplyOKButton, with the cancel color set in place of the OK set.
            if (!UseFormatOkCancel)
                return;
            
            btn.FlatStyle = FlatStyle.Flat;
            btn.FlatAppearance.BorderColor = CancelButtonBorderColor;
            // As for the OK button, the hover fill reuses the border color.
            btn.FlatAppearance.MouseOverBackColor = CancelButtonBorderColor;
            btn.FlatAppearance.MouseDownBackColor = CancelButtonDownColor;
            btn.BackColor = CancelButtonBackColor;
            btn.ForeColor = CancelButtonForeColor;
            btn.FlatAppearance.BorderSize = 1;
        }

        /// <summary>
        /// Применить все настройки к любому окну, устанвливает цвета свойств шрифта
        /// </summary>
        /// <param name="f"></param>
        public void Apply(Form f)
        {
            // Unlike the grid overload, this only assigns Font and does not read its size, so a
            // null font does not stop it here.
            f.BackColor = ControlBackColor;
            f.ForeColor = ControlForeColor;
            f.Font = Font;
        }

        /// <summary>
        /// Применить все настройки к любому окну и привычный способ использования кнопок ОК и Отмена
        /// </summary>
        public void Apply(System.Windows.Forms.Form f, Button btnOk, Button btnCancel)
        {
            // When UseFormatOkCancel is false only the form is styled and both buttons are left
            // untouched.
            Apply(f);
            if (UseFormatOkCancel)
            {
                ApplyOKButton(btnOk);
                ApplyCancelButton(btnCancel);
            }
        }

        /// <summary>
        /// Apply all visual settings to Grid control. Grid based on DataGridView. This method set background and fore colors depending on 
        /// current and selected cell states. Read-only or editabled.
        /// </summary>
        /// <param name="grid">Input parameter, DataGridView based instance</param>
        public void Apply(DataGridView grid)
        {
            grid.BackgroundColor = GridBackColor;

            // Reads the size of the stored font, so SetFont must have been called with a font
            // before this overload runs.
            float sz = this.Font.Size;
            // Each grid keeps its own font family and takes only the styler's size; new Font
            // objects are made on every call.
            grid.DefaultCellStyle.Font = new Font(grid.DefaultCellStyle.Font.FontFamily, sz);
            grid.ColumnHeadersDefaultCellStyle.Font = new Font(grid.ColumnHeadersDefaultCellStyle.Font.FontFamily, sz);
            // The cast binds to sz before the multiplication, so the size is truncated first: 9.75
            // gives 9 * 2 = 18, raised to the 20 minimum below; 12 gives 24.
            grid.RowTemplate.Height = (int)sz * 2;
            if (grid.RowTemplate.Height < 20)
                grid.RowTemplate.Height = 20;

            //Оформление сетки для чтения и записи
            grid.DefaultCellStyle.BackColor = GridBackColor;
            grid.DefaultCellStyle.ForeColor = GridForeColor;

            // The "current row" colors become the selection colors of the default cell style,
            // which cover every selected cell, not one row alone.
            grid.DefaultCellStyle.SelectionBackColor = GridCurrentRowBackColor;
            grid.DefaultCellStyle.SelectionForeColor = GridCurrentRowForeColor;

            // When this is true, WinForms draws headers with the OS theme, and the header colors
            // set just after may not be shown.
            grid.EnableHeadersVisualStyles = EnableVisualStylesInGridHeaders;
            grid.ColumnHeadersDefaultCellStyle.BackColor = ControlBackColor;
            grid.ColumnHeadersDefaultCellStyle.ForeColor = ControlForeColor;
            grid.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;

            grid.RowHeadersDefaultCellStyle.BackColor = ControlBackColor;
            grid.RowHeadersDefaultCellStyle.ForeColor = ControlForeColor;

            grid.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;

            // Only GingerDataGridView and its subclasses expose the per-cell selection colors; for
            // any other DataGridView gr stays null and the settings below are skipped.
            WeldaRel.Grids.GingerDataGridView gr = null;

            if (grid.GetType().Equals(typeof(WeldaRel.Grids.GingerDataGridView)))
            {
                gr = grid as WeldaRel.Grids.GingerDataGridView;
            }
            else
            {
            if (grid.GetType().IsSubclassOf(typeof(WeldaRel.Grids.GingerDataGridView)))
                gr = grid as WeldaRel.Grids.GingerDataGridView;
            }

            if (gr != null)
            {
                // The editable/read-only split lets the grid color the current cell by whether it
                // can be edited, using the two color pairs set in the constructor.
                gr.SelectedCellBackColor = GridCurrentCellBackColor;
                gr.SelectedCellForeColor = GridCurrentCellForeColor;

                gr.SelectedCellBackColorReadOnly = GridCurrentCellBackColorReadOnly;
                gr.SelectedCellForeColorReadOnly = GridCurrentCellBackForeColorReadOnly;

                // Inset top/left with outset bottom/right gives the current editable cell a fixed
                // raised-edge border; it is not a user property and is not saved.
                gr.SelectedCellEditabletBorderStyleBottom = DataGridViewAdvancedCellBorderStyle.Outset;
                gr.SelectedCellEditabletBorderStyleLeft = DataGridViewAdvancedCellBorderStyle.Inset;
                gr.SelectedCellEditabletBorderStyleRight = DataGridViewAdvancedCellBorderStyle.Outset;
                gr.SelectedCellEditabletBorderStyleTop = DataGridViewAdvancedCellBorderStyle.Inset;
            }
            
        }

        /// <summary>
        /// Save visual style for next application session
        /// </summary>
        public void Save(string fileName)
        {
            // Only properties carrying UserPropertyAttribute are written; Font and any unmarked
            // member never reach the file.
            PropertyInfo[] propertiesCollection = ReflectionUtils.ExtractPropertiesByAttribute(this.GetType(), typeof(UserPropertyAttribute));

            StringBuilder sb = new StringBuilder();

            foreach (PropertyInfo p in propertiesCollection)
            {
                object pValue = p.GetValue(this);
                if (pValue != null)
                {
                    // The separator goes before every entry except the first, so the text holds no
                    // leading or trailing ';'.
                    if (sb.Length > 0)
                        sb.Append(";");

                    if(ReflectionUtils.IsTypeOrSubClass(p.PropertyType, typeof(Color)))
                    {
                        // The unboxing falls back to an empty Color if the value is not a Color,
                        // though pValue is already known to be non-null here.
                        Color pColor = p.GetValue(this) as Color? ?? default(Color);

                        // Known colors are written by name, so SystemColors.Control becomes
                        // "ControlBackColor=Control" and is read back as the same system color;
                        // others become a signed ARGB integer, e.g. ARGB 255,1,2,3 is 0xFF010203,
                        // written as -16711165.
                        if (pColor.IsKnownColor)
                        {
                            sb.Append(p.Name + "=" + pColor.ToKnownColor().ToString());
                        }
                        else
                        {
                            sb.Append(p.Name + "=" + pColor.ToArgb().ToString());
                        }
                    }
                    else
                        sb.Append(p.Name + "=" + pValue.ToString());
                }
            }

            // Overwrites any existing file with the single line; booleans are written through
            // ToString as "True" or "False".
            File.WriteAllText(fileName, sb.ToString());
        }

        public void Load(string fileName)
        {
            // Expects the format Save writes; text that holds ';' or '=' inside a value would be
            // cut at that character.
            string[] entities = File.ReadAllText(fileName).Split(';');
            foreach (string entity in entities)
            {
                // Empty pieces are dropped, so an entry such as "ReturnAsTab=" yields one part and
                // is skipped by the length check; an entry with a second '=' yields three parts
                // and is skipped too.
                string[] nameAndValue = entity.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                if (nameAndValue.Length == 2)
                {
                    // Names that match no public property are ignored, so removed or misspelled
                    // settings in an old file do no harm.
                    PropertyInfo pi = this.GetType().GetProperty(nameAndValue[0]);
    
                    if (pi != null)
                    {
                        // Only Color and Boolean properties are restored; a property of any other
                        // type is read from the file but never assigned.
                        if (ReflectionUtils.IsTypeOrSubClass(pi.PropertyType, typeof(Color)))
                        {
                            // Enum.IsDefined compares the string with the KnownColor names
                            // exactly, so "Control" is taken as a name while a numeric text falls
                            // through to the ARGB branch.
                            if (Enum.IsDefined(typeof(KnownColor), nameAndValue[1]))
                            {
                                // FromName gives a color that still reports IsKnownColor, so a
                                // later Save writes it by name again.
                                Color c = Color.FromName(nameAndValue[1]);
                                pi.SetValue(this, c);
                            }
                            else
                            {
                                int argbColorCode;

                                // A value that is neither a known color name nor an integer leaves
                                // the property at its current value.
                                if (int.TryParse(nameAndValue[1], out argbColorCode))
                                {
                                    // FromArgb(int) is the reverse of the ToArgb call in Save, so
                                    // -16711165 turns back into ARGB 255,1,2,3.
                                    Color c = Color.FromArgb(argbColorCode);
                                    pi.SetValue(this, c);
                                }
                            }
                        }
                        else if (pi.PropertyType.Equals(typeof(Boolean)))
                        {
                            Boolean Value;

                            // Boolean.TryParse accepts the "True"/"False" text Save writes, in any
                            // letter case; anything else leaves the flag as it was.
                            if (Boolean.TryParse(nameAndValue[1], out Value))
                            {
                                pi.SetValue(this, Value);
                            }
                        }
                    }
                    
                }
            }
        }

        /// <summary>
        /// Left out of [Serializable] runtime serialization, so a deserialized styler has no font
        /// until SetFont is called again.
        /// </summary>
        [NonSerialized]
        Font _font;

        /// <summary>
        /// A null argument is ignored and the previous font is kept, so once a font is set the Font
        /// property does not go back to null through this method.
        /// </summary>
        public void SetFont(Font value)
        {
            if(value!=null)
            _font = value;
        }

        /// <summary>
        /// The control type's public ApplyVisualStyler method taking a VisualStyler is called; a
        /// control without one is left as it is.
        /// </summary>
        public void TrySetStyle(Control c)
        {
            //Invoke ApplyVisualStyler on the control
            Type controlType = c.GetType();

            // GetMethod by name alone finds a public method on the control's type; Invoke passes
            // this styler as the only argument, so the method found must take exactly one
            // parameter that accepts a VisualStyler.
            controlType.GetMethod("ApplyVisualStyler")?.Invoke(c, new object[] { this});
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Returns a styler only when the app manager's visual component manager is a
        /// VisualComponentManagerWinForms or derives from it; for any other manager, or a null app
        /// manager, the result is null.
        /// </summary>
        public static VisualStyler TryGetVisualStyler(GingerAppManager appManager)
        {
            if (appManager == null)
                return null;

            if (ReflectionUtils.IsTypeOrSubClass(appManager.VisualComponentsManager.GetType(), typeof(VisualComponentManagerWinForms)))
            {
                VisualStyler Vs = ((VisualComponentManagerWinForms)appManager.VisualComponentsManager).GetVisualStyler();

                // GetVisualStyler may itself yield null, which is passed on to the caller as null.
                if (Vs != null)
                    return Vs;
            }

            return null;
        }

        /// <summary>
        /// Reaches the app manager through the collection's DataFields and returns null if either
        /// the collection or its DataFields is null, before handing over to the app-manager
        /// overload.
        /// </summary>
        public static VisualStyler TryGetVisualStyler(IGingerDataObjectsCollection collection)
        {
            if(collection == null)
                return null;

            if (collection.DataFields == null)
                return null;

            return TryGetVisualStyler(collection.DataFields.AppManager);
        }
        #endregion
    }
}
