/*
 * Builds and maintains WinForms DataGridView columns from several kinds of field description:
 * ADO.NET DataColumns, ConfigDataField entries, DataField definitions and a
 * DataFieldDisplayManager. The typed Add*Column helpers each create one column, bind it through
 * DataPropertyName, add it to the grid and return it. The AddColumn and AddColumnByDataField
 * overloads choose among those helpers by value type and flags, and the ResetColumns methods clear
 * a grid and rebuild its columns through them. A second group saves and restores user layout
 * (width, visibility, format, display order), either to a SettingFieldsSet or to a compact
 * index=width string, and lifts column freezing while reordering. CreateGridView builds a
 * virtual-mode grid whose columns carry their DataField in Tag and whose cell values are pulled on
 * demand from the list stored in the grid's own Tag.
 */
using GingerCore;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using System.Collections.Generic;
using GingerCore.Config;
using System.Drawing;
using WeldaRel.Grids;

namespace WeldaRel
{
    /// <summary>
    /// Holds no state of its own; all state lives in the grids passed in, in their column Tag
    /// values and in the SettingFieldsSet objects, so each method works only on what it is given.
    /// </summary>
    public static class GridUtils
    {
        /// <summary>
        /// Creates a bound text box column for whole numbers, centered; a null or empty caption
        /// falls back to the property name as header. The DataColumn overload passes AutoIncrement
        /// as readOnly, so auto-increment columns come out read-only.
        /// </summary>
        public static DataGridViewTextBoxColumn AddIntegerColumn(DataGridView gridView, string dataPropertyName, string caption, bool readOnly = false)
        {
            DataGridViewTextBoxColumn Col = new DataGridViewTextBoxColumn { DataPropertyName = dataPropertyName };
            if (string.IsNullOrEmpty(caption))
            {
                Col.HeaderText = dataPropertyName;
            }
            else
            {
                Col.HeaderText = caption;
            }
            Col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            Col.ReadOnly = readOnly;
            gridView.Columns.Add(Col);
            return Col;
        }

        /// <summary>
        /// Creates a right-aligned numeric column whose default format "0.00" shows two decimals,
        /// for example 3.456 displays as 3.46 and 2 as 2.00; AddColumnByDataField may overwrite
        /// this format with the field's own Format afterwards.
        /// </summary>
        public static DataGridViewTextBoxColumn AddDecimalColumn(DataGridView gridView, string dataPropertyName, string caption)
        {
            DataGridViewTextBoxColumn Col = new DataGridViewTextBoxColumn { DataPropertyName = dataPropertyName };
            if (string.IsNullOrEmpty(caption))
            {
                Col.HeaderText = dataPropertyName;
            }
            else
            {
                Col.HeaderText = caption;
            }
            Col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            Col.DefaultCellStyle.Format = "0.00";
            gridView.Columns.Add(Col);
            return Col;
        }

        /// <summary>
        /// Unlike the text helpers, the caption is used as given, so an empty caption leaves an
        /// empty header rather than the property name.
        /// </summary>
        public static DataGridViewCheckBoxColumn AddCheckBoxColumn(DataGridView gridView, string dataPropertyName, string caption)
        {
            DataGridViewCheckBoxColumn Col = new DataGridViewCheckBoxColumn { DataPropertyName = dataPropertyName, HeaderText = caption };
            gridView.Columns.Add(Col);
            return Col;
        }

        /// <summary>
        /// Same column as the string overload, bound to the DataField's FieldName with its Caption
        /// as header; the rebuild methods use it for editable check box fields.
        /// </summary>
        public static DataGridViewCheckBoxColumn AddCheckBoxColumn(DataGridView gridView, DataField df)
        {
            DataGridViewCheckBoxColumn Col = new DataGridViewCheckBoxColumn { DataPropertyName = df.FieldName, HeaderText = df.Caption };
            gridView.Columns.Add(Col);
            return Col;
        }

        /// <summary>
        /// Creates a left-aligned date column formatted with the current culture's sortable
        /// pattern, a fixed year-month-day-time layout whose text sorts in date order; callers may
        /// replace the format afterwards.
        /// </summary>
        public static DataGridViewTextBoxColumn AddDateTimeColumn(DataGridView gridView, string dataPropertyName, string caption)
        {
            DataGridViewTextBoxColumn Col = new DataGridViewTextBoxColumn { DataPropertyName = dataPropertyName };
            if (string.IsNullOrEmpty(caption))
            {
                Col.HeaderText = dataPropertyName;
            }
            else
            {
                Col.HeaderText = caption;
            }
            Col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            Col.DefaultCellStyle.Format = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.SortableDateTimePattern;
            gridView.Columns.Add(Col);
            return Col;
        }

        /// <summary>
        /// Plain fallback column: each dispatcher in this class ends here when no more specific
        /// column type matches.
        /// </summary>
        public static DataGridViewTextBoxColumn AddTextBoxColumn(DataGridView gridView, string dataPropertyName, string caption)
        {
            DataGridViewTextBoxColumn Col = new DataGridViewTextBoxColumn { DataPropertyName = dataPropertyName };
            if (string.IsNullOrEmpty(caption))
            {
                Col.HeaderText = dataPropertyName;
            }
            else
            {
                Col.HeaderText = caption;
            }
            gridView.Columns.Add(Col);
            return Col;
        }

        /// <summary>
        /// Creates the entity column with its select button always on; the create (AllowNew) and
        /// dismiss buttons follow the two flags, both off by default.
        /// </summary>
        public static DataGridViewLableEntityActionButtonsColumn AddEntityColumn(DataGridView gridView, string dataPropertyName, string caption, bool allowCreate = false, bool allowDismiss = false)
        {
            DataGridViewLableEntityActionButtonsColumn Col = new DataGridViewLableEntityActionButtonsColumn();
            Col.DataPropertyName = dataPropertyName;
            if (string.IsNullOrEmpty(caption))
            {
                Col.HeaderText = dataPropertyName;
            }
            else
            {
                Col.HeaderText = caption;
            }
            Col.AllowDismiss = allowDismiss;
            Col.AllowNew = allowCreate;
            Col.AllowSelect = true;
            gridView.Columns.Add(Col);
            return Col;
        }

        /// <summary>
        /// With allowExtraButtons false the field's AllowCreate is ignored and no create button is
        /// offered, while AllowDismiss is still honoured; the rebuild methods pass false for
        /// editable entity fields.
        /// </summary>
        public static DataGridViewLableEntityActionButtonsColumn AddEntityColumn(DataGridView gridView, DataField df, bool allowExtraButtons = true)
        {
            if (allowExtraButtons)
            {
                return AddEntityColumn(gridView, df.FieldName, df.Caption, df.AllowCreate, df.AllowDismiss);
            }
            else
            {
                return AddEntityColumn(gridView, df.FieldName, df.Caption, false, df.AllowDismiss);
            }
        }

        /// <summary>
        /// Binds the field to a DataGridViewBoolButtonColumn, chosen for Bool fields that are not
        /// shown as check boxes. No caption fallback is applied.
        /// </summary>
        public static DataGridViewBoolButtonColumn AddBoolProtectedColumn(DataGridView gridView, DataField df)
        {
            DataGridViewBoolButtonColumn Col = new DataGridViewBoolButtonColumn();
            Col.DataPropertyName = df.FieldName;
            Col.HeaderText = df.Caption;
            gridView.Columns.Add(Col);
            return Col;
        }

        /// <summary>
        /// Used by the rebuild methods as the default column for editable fields that are not
        /// action, entity, check box or bool fields.
        /// </summary>
        public static DataGridViewLabelButtonColumn AddColumnWithButton(DataGridView gridView, DataField df)
        {
            DataGridViewLabelButtonColumn Col = new DataGridViewLabelButtonColumn();
            Col.DataPropertyName = df.FieldName;
            Col.HeaderText = df.Caption;
            gridView.Columns.Add(Col);
            return Col;
        }

        /// <summary>
        /// Compound values get the same label-with-button column type as AddColumnWithButton, but
        /// built from a name and caption with the usual caption fallback.
        /// </summary>
        public static DataGridViewLabelButtonColumn AddCompaundColumn(DataGridView gridView, string dataPropertyName, string caption)
        {
            DataGridViewLabelButtonColumn Col = new DataGridViewLabelButtonColumn();
            Col.DataPropertyName = dataPropertyName;
            if (string.IsNullOrEmpty(caption))
            {
                Col.HeaderText = dataPropertyName;
            }
            else
            {
                Col.HeaderText = caption;
            }
            gridView.Columns.Add(Col);
            return Col;
        }

        public static DataGridViewLinkColumn AddLinkColumn(DataGridView gridView, string dataPropertyName, string caption)
        {
            DataGridViewLinkColumn Col = new DataGridViewLinkColumn();
            Col.DataPropertyName = dataPropertyName;
            if (string.IsNullOrEmpty(caption))
            {
                Col.HeaderText = dataPropertyName;
            }
            else
            {
                Col.HeaderText = caption;
            }
            gridView.Columns.Add(Col);
            return Col;
        }

        /// <summary>
        /// Unlike the other helpers, an empty caption leaves the image column's header text unset
        /// instead of copying the property name.
        /// </summary>
        public static DataGridViewImageColumn AddImageColumn(DataGridView gridView, string dataPropertyName, string caption)
        {
            DataGridViewImageColumn Col = new DataGridViewImageColumn();
            Col.DataPropertyName = dataPropertyName;
            if (!string.IsNullOrEmpty(caption))
            {
                Col.HeaderText = caption;
            }
            gridView.Columns.Add(Col);
            return Col;
        }

        /// <summary>
        /// Chooses the column type from the DataColumn's .NET type in a fixed order: integer,
        /// floating point, bool, DateTime, then text for everything else. Name and caption come
        /// from the DataColumn, and an auto-increment integer column is made read-only.
        /// </summary>
        public static DataGridViewColumn AddColumn(DataGridView grid, DataColumn column)
        {
            if (ReflectionUtils.IsIntegerDataType(column.DataType))
            {
                return GridUtils.AddIntegerColumn(grid, column.ColumnName, column.Caption, column.AutoIncrement);
            }
            else
            {
                if (ReflectionUtils.IsFloatDataType(column.DataType))
                {
                    return GridUtils.AddDecimalColumn(grid, column.ColumnName, column.Caption);
                }
                else
                {
                    if (column.DataType.Equals(typeof(bool)))
                    {
                        return GridUtils.AddCheckBoxColumn(grid, column.ColumnName, column.Caption);
                    }
                    else
                    {
                        if (column.DataType.Equals(typeof(System.DateTime)))
                        {
                            return GridUtils.AddDateTimeColumn(grid, column.ColumnName, column.Caption);
                        }
                        else
                        {
                            return GridUtils.AddTextBoxColumn(grid, column.ColumnName, column.Caption);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps a ConfigDataField's GingerValueType to a column: Bool, DateTime, Int, Double,
        /// Entity and Compaund get their own column types, and any other value type becomes a text
        /// column.
        /// </summary>
        public static DataGridViewColumn AddColumn(DataGridView gridView, ConfigDataField info)
        {
            DataGridViewColumn Col;
            if (info.ValueType == GingerValueType.Bool)
            {
                Col = GridUtils.AddCheckBoxColumn(gridView, info.ColumnName, info.Caption);
            }
            else
            {
                if (info.ValueType == GingerValueType.DateTime)
                {
                    Col = GridUtils.AddDateTimeColumn(gridView, info.ColumnName, info.Caption);
                }
                else
                {
                    if (info.ValueType == GingerValueType.Int)
                    {
                        Col = GridUtils.AddIntegerColumn(gridView, info.ColumnName, info.Caption, false);
                    }
                    else
                    {
                        if (info.ValueType == GingerValueType.Double)
                        {
                            Col = GridUtils.AddDecimalColumn(gridView, info.ColumnName, info.Caption);
                        }
                        else
                        {
                            if (info.ValueType == GingerValueType.Entity)
                            {
                                // An Entity value type only gets entity buttons when the field is
                                // flagged as an entity; otherwise it falls back to plain text. The
                                // create button follows the entity's AllowAdd, the dismiss button
                                // the field's own AllowDismiss.
                                if (info.IsEntity)
                                {
                                    ConfigEntityInfo CEI = info.GetEntity();
                                    Col = GridUtils.AddEntityColumn(gridView, info.ColumnName, info.Caption, CEI.AllowAdd, info.AllowDismiss);
                                }
                                else
                                {
                                    Col = GridUtils.AddTextBoxColumn(gridView, info.ColumnName, info.Caption);
                                }
                            }
                            else
                            {
                                if (info.ValueType == GingerValueType.Compaund)
                                {
                                    Col = GridUtils.AddCompaundColumn(gridView, info.ColumnName, info.Caption);
                                }
                                else
                                {
                                    Col = GridUtils.AddTextBoxColumn(gridView, info.ColumnName, info.Caption);
                                }
                            }
                        }
                    }
                }
            }
            return Col;
        }

        /// <summary>
        /// Picks the column for a DataField in stages: a KeepLastValue edit rule wins over
        /// everything and gives a compound column; otherwise a Value output is mapped by ValueType,
        /// both Type_ID outputs become image columns, and any other output becomes text.
        /// </summary>
        public static DataGridViewColumn AddColumnByDataField(DataGridView gridView, DataField df)
        {
            DataGridViewColumn Col;
            if (((df.EditRule == DataFieldEditRule.KeepLastValue))) { 
                Col = AddCompaundColumn(gridView, df.FieldName, df.Caption);
            }
            else if (df.ValueOutput == DataFieldGetValueOutput.Value)
            {
                if (df.ValueType == GingerValueType.Bool)
                {
                    // Bool values are shown either as a plain check box or, when IsCheckBox is
                    // false, through the bool button column.
                    if (df.IsCheckBox)
                    {
                        Col = AddCheckBoxColumn(gridView, df.FieldName, df.Caption);
                    }
                    else
                    {
                        Col = AddBoolProtectedColumn(gridView, df);
                    }
                }
                else if (df.ValueType == GingerValueType.DateTime)
                {
                    Col = AddDateTimeColumn(gridView, df.FieldName, df.Caption);
                    // A non-empty field Format replaces the default sortable date pattern set by
                    // AddDateTimeColumn.
                    if (!string.IsNullOrEmpty(df.Format))
                    {
                        Col.DefaultCellStyle.Format = df.Format;
                    }
                }
                else if (df.ValueType == GingerValueType.Int)
                {
                    Col = GridUtils.AddIntegerColumn(gridView, df.FieldName, df.Caption, false);
                }
                else if (df.ValueType == GingerValueType.Double)
                {
                    Col = GridUtils.AddDecimalColumn(gridView, df.FieldName, df.Caption);
                    // Same override for numbers: a non-empty Format replaces the default "0.00",
                    // for example a Format of "0.0000" keeps four decimals.
                    if (!string.IsNullOrEmpty(df.Format))
                    {
                        Col.DefaultCellStyle.Format = df.Format;
                    }
                }
                else if (df.ValueType == GingerValueType.Entity)
                {
                    if (df.IsEntity)
                    {
                        // The entity manager is looked up by reflection on the runtime DataField
                        // object, so only field types exposing an EntityManager property that
                        // holds an IEntityManager get an entity column; a missing property, or a
                        // null or differently typed value, falls back to a text column.
                        System.Reflection.PropertyInfo EntityManagerProperty = ReflectionUtils.FindProperty(df, "EntityManager");
                        if (EntityManagerProperty == null)
                        {
                            Col = AddTextBoxColumn(gridView, df.FieldName, df.Caption);
                        }
                        else
                        {
                            IEntityManager E = EntityManagerProperty.GetValue(df) as IEntityManager;
                            if (E == null)
                            {
                                Col = AddTextBoxColumn(gridView, df.FieldName, df.Caption);
                            }
                            else
                            {
                                // The create button follows the manager's Config.AllowAdd and the
                                // dismiss button the field's AllowDismiss.
                                Col = AddEntityColumn(gridView, df.FieldName, df.Caption, E.Config.AllowAdd, df.AllowDismiss);
                            }
                        }
                    }
                    else
                    {
                        Col = AddTextBoxColumn(gridView, df.FieldName, df.Caption);
                    }
                }
                else if (df.ValueType == GingerValueType.Compaund)
                {
                    Col = AddCompaundColumn(gridView, df.FieldName, df.Caption);
                }
                else if (df.ValueType == GingerValueType.PopUp)
                {
                    // PopUp values reuse the entity column but never offer a create button.
                    Col = AddEntityColumn(gridView, df.FieldName, df.Caption, false, df.AllowDismiss);
                }
                else if (df.ValueType == GingerValueType.Hyperlink)
                {
                    Col = AddLinkColumn(gridView, df.FieldName, df.Caption);
                }
                else if (df.ValueType == GingerValueType.MultyField)
                {
                    // MultyField values share the compound column type.
                    Col = AddCompaundColumn(gridView, df.FieldName, df.Caption);
                }
                else if (df.ValueType == GingerValueType.Image)
                {
                    Col = AddImageColumn(gridView, df.FieldName, df.Caption);
                }
                else
                {
                    Col = AddTextBoxColumn(gridView, df.FieldName, df.Caption);
                }
            }
            else if (df.ValueOutput == DataFieldGetValueOutput.Type_ID || df.ValueOutput == DataFieldGetValueOutput.Type_ID_Collection1)
            {
                // Both Type_ID outputs display an image instead of the value itself.
                Col = AddImageColumn(gridView, df.FieldName, df.Caption);
            }
            else
            {
                Col = AddTextBoxColumn(gridView, df.FieldName, df.Caption);
            }
            return Col;
        }

        /// <summary>
        /// Top-level dispatcher for a DataField. The flags are checked before the definition type,
        /// in the order compound, entity, action, so a field that is both compound and entity gets
        /// a compound column. Field, ViewList and Before definitions go through
        /// AddColumnByDataField, and a Column definition through the DataColumn overload using
        /// df.Column. Any other definition type returns null with nothing added to the grid.
        /// </summary>
        public static DataGridViewColumn AddColumn(DataGridView gridView, DataField df)
        {
            if (df.IsCompaund)
            {
                return AddCompaundColumn(gridView, df.FieldName, df.Caption);
            }
            else if (df.IsEntity)
            {
                return AddEntityColumn(gridView, df, true);
            }
            else if (df.IsAction)
            {
                // The cast requires each field with IsAction set to be a DataFieldAction instance;
                // any other type throws InvalidCastException here.
                return AddActionColumn(gridView, (DataFieldAction)df);
            }
            else if (df.DefinitionType == DataFieldDefineType.Field)
            {
                return AddColumnByDataField(gridView, df);
            }
            else if (df.DefinitionType == DataFieldDefineType.Column)
            {
                return AddColumn(gridView, df.Column);
            }
            else if (df.DefinitionType == DataFieldDefineType.ViewList)
            {
                return AddColumnByDataField(gridView, df);
            }
            else if (df.DefinitionType == DataFieldDefineType.Before)
            {
                return AddColumnByDataField(gridView, df);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Builds an action column either as a link column bound to the field or as an image button
        /// column.
        /// </summary>
        public static DataGridViewColumn AddActionColumn(DataGridView gridView, DataFieldAction df)
        {
            if (df.AsLink)
            {
                DataGridViewLinkColumn NL = new DataGridViewLinkColumn();
                NL.DataPropertyName = df.FieldName;
                NL.HeaderText = df.Caption;
                gridView.Columns.Add(NL);
                return NL;
            }
            else
            {
                DataGridViewImageButtonColumn NBC = new DataGridViewImageButtonColumn();
                // With UseDataProperty the button is bound to the field and shows its data;
                // otherwise it binds to the field's virtual name and every button shows the same
                // DisplayText. No header text is set in that second branch.
                if (df.UseDataProperty)
                {
                    NBC.HeaderText = df.Caption;
                    NBC.DataPropertyName = df.FieldName;
                }
                else
                {
                    NBC.DataPropertyName = df.GetVirtualFieldName();
                    NBC.Text = df.DisplayText;
                    NBC.UseColumnTextForButtonValue = true;
                    // A text-less button is fixed at 25 pixels and cannot be resized, so
                    // ColumnsLayoutRestore and SetColumnsWithSerializeString both leave its width
                    // alone.
                    if (string.IsNullOrWhiteSpace(NBC.Text))
                    {
                        NBC.Resizable = DataGridViewTriState.False;
                        NBC.Width = 25;
                    }
                }
                // An image is attached only for a non-zero ConfigImageID and a managed field set,
                // since the lookup goes through the field set's AppManager.ConfigManager. Without
                // an image ID, an unbound button with no display text shows "..." so it still has
                // visible content.
                if (df.ConfigImageID != 0)
                {
                    if (df.FieldSet != null && df.FieldSet.IsManaged)
                    {
                        NBC.Image = VisualComponentManagerWinForms.GetImage(df.ConfigImageID, df.FieldSet.AppManager.ConfigManager);
                    }
                }
                else if (string.IsNullOrWhiteSpace(df.DisplayText) && !df.UseDataProperty)
                {
                    NBC.Text = "...";
                }
                gridView.Columns.Add(NBC);
                return NBC;
            }
        }

        /// <summary>
        /// Clears the grid and rebuilds one column per visible DataField, skipping row-image
        /// resources, in the set's order. Automatic column generation is switched off so binding a
        /// data source adds no unlisted columns. Pass linkFieldAsTag true when later code reads the
        /// DataField from Column.Tag, as CreateGridView's cell value handler does.
        /// </summary>
        public static void ResetColumnsByDataFields(DataGridView gridView, DataFieldSet dfs, bool linkFieldAsTag = false)
        {
            gridView.Columns.Clear();
            gridView.AutoGenerateColumns = false;
            for (int i = 0; i < dfs.Count; i++)
            {
                if (dfs[i].Visible && !dfs[i].IsRowImageResource)
                {
                    DataGridViewColumn Col = AddColumn(gridView, dfs[i]);
                    Col.Width = dfs[i].Width;
                    Col.Frozen = dfs[i].Frosen;
                    // Read-only state is taken from EditableInList here, replacing what the helper
                    // chose, such as the read-only flag AddIntegerColumn gives an auto-increment
                    // DataColumn.
                    Col.ReadOnly = !dfs[i].EditableInList;
                    if (linkFieldAsTag) Col.Tag = dfs[i];
                    // Programmatic sort mode keeps the header sortable with a glyph, but the
                    // sorting itself must be done by code handling the header click; locked fields
                    // cannot be sorted at all.
                    if (dfs[i].LockSorting)
                    {
                        Col.SortMode = DataGridViewColumnSortMode.NotSortable;
                    }
                    else
                    {
                        Col.SortMode = DataGridViewColumnSortMode.Programmatic;
                    }
                    if (!string.IsNullOrWhiteSpace(dfs[i].Description))
                    {
                        Col.HeaderCell.ToolTipText = dfs[i].Description;
                    }
                    // Header font marks field abilities: underline for jump-capable fields, italic
                    // for finder fields, both when both apply. Fields with neither keep the grid's
                    // default header font.
                    if (dfs[i].CanJump || dfs[i].IsFinderInList)
                    {
                        if (dfs[i].CanJump && !dfs[i].IsFinderInList)
                        {
                            Col.HeaderCell.Style.Font = new Font(gridView.ColumnHeadersDefaultCellStyle.Font, FontStyle.Underline);
                        }
                        else if (!dfs[i].CanJump && dfs[i].IsFinderInList)
                        {
                            Col.HeaderCell.Style.Font = new Font(gridView.ColumnHeadersDefaultCellStyle.Font, FontStyle.Italic);
                        }
                        else
                        {
                            Col.HeaderCell.Style.Font = new Font(gridView.ColumnHeadersDefaultCellStyle.Font, FontStyle.Italic | FontStyle.Underline);
                        }
                    }
                }
            }
        }

        private static FontStyle JoinFontStyle(FontStyle fs1, FontStyle fs2)
        {
            return fs1 | fs2;
        }

        /// <summary>
        /// Builds the header font style from three independent flags, each added with a bitwise OR:
        /// Bold for an app-context sender, Underline for CanJump, Italic for IsFinderInList. For
        /// example a field with CanJump and IsFinderInList but not a sender gives Underline |
        /// Italic; a field with none stays Regular.
        /// </summary>
        private static FontStyle GetDataFieldColumnFontStyle(DataField df)
        {
            FontStyle FS = FontStyle.Regular;
            if (df.IsAppContextSender)
            {
                FS = FontStyle.Bold;
            }
            if (df.CanJump)
            {
                FS = JoinFontStyle(FS, FontStyle.Underline);
            }
            if (df.IsFinderInList)
            {
                FS = JoinFontStyle(FS, FontStyle.Italic);
            }
            return FS;
        }

        /// <summary>
        /// Rebuilds a GingerDataObjectsGridView from its own DataList's fields. Read-only fields
        /// keep their normal column type but are forced read-only (action columns are left as
        /// built), while editable fields get interactive types: action, entity without create
        /// button, check box, bool button, and otherwise a label-with-button column. Unlike the
        /// first overload, width and freezing are not applied, and every column gets its DataField
        /// in Tag.
        /// </summary>
        public static void ResetColumnsByDataFields(GingerDataObjectsGridView grid)
        {
            grid.Columns.Clear();
            grid.AutoGenerateColumns = false;
            DataFieldSet dfs = grid.DataList.DataFields;
            for (int i = 0; i < dfs.Count; i++)
            {
                if (dfs[i].Visible && !dfs[i].IsRowImageResource)
                {
                    DataGridViewColumn col;
                    if (!dfs[i].EditableInList)
                    {
                        if (dfs[i].IsAction)
                        {
                            col = AddActionColumn(grid, (DataFieldAction)dfs[i]);
                        }
                        else
                        {
                            col = AddColumn(grid, dfs[i]);
                            col.ReadOnly = true;
                        }
                    }
                    else
                    {
                        if (dfs[i].IsAction)
                        {
                            col = AddActionColumn(grid, (DataFieldAction)dfs[i]);
                        }
                        else if (dfs[i].IsEntity)
                        {
                            col = AddEntityColumn(grid, dfs[i], false);
                        }
                        else if (dfs[i].IsCheckBox)
                        {
                            col = AddCheckBoxColumn(grid, dfs[i]);
                        }
                        else if (dfs[i].ValueType == GingerValueType.Bool)
                        {
                            col = AddBoolProtectedColumn(grid, dfs[i]);
                        }
                        else
                        {
                            col = AddColumnWithButton(grid, dfs[i]);
                        }
                    }
                    col.Tag = dfs[i];
                    if (dfs[i].LockSorting)
                    {
                        col.SortMode = DataGridViewColumnSortMode.NotSortable;
                    }
                    else
                    {
                        col.SortMode = DataGridViewColumnSortMode.Programmatic;
                    }
                    if (!string.IsNullOrWhiteSpace(dfs[i].Description))
                    {
                        col.HeaderCell.ToolTipText = dfs[i].Description;
                    }
                    // Unlike the first overload, the font is always set here, Regular when no flag
                    // applies, and Bold additionally marks app-context senders.
                    col.HeaderCell.Style.Font = new Font(grid.ColumnHeadersDefaultCellStyle.Font, GetDataFieldColumnFontStyle(dfs[i]));
                }
            }
        }

        /// <summary>
        /// Rebuilds columns from a display manager whose entries pair a DataField with a Visible
        /// flag, keeping the user's widths: widths are captured per tagged DataField before the
        /// clear and reapplied afterwards to columns tagged with the same field. protectedMode
        /// chooses interactive column types as in the GingerDataObjectsGridView overload; otherwise
        /// AddColumn picks the type and read-only follows EditableInList.
        /// </summary>
        public static void ResetColumnsByDataFields(DataGridView gridView, DataFieldDisplayManager mng, bool protectedMode = false)
        {
            Dictionary<DataField, int> WidthStore = new Dictionary<DataField, int>();
            for (int i = 0; i < gridView.Columns.Count; i++)
            {
                // Only columns whose Tag holds a DataField are remembered; columns built without
                // tags lose their widths.
                DataField DF = gridView.Columns[i].Tag as DataField;
                if (DF != null)
                {
                    WidthStore.Add(DF, gridView.Columns[i].Width);
                }
            }
            // Clearing must come after the capture loop, since the tags that key the stored widths
            // go away with the columns.
            gridView.Columns.Clear();
            gridView.AutoGenerateColumns = false;
            if (protectedMode)
            {
                // Unlike the DataFieldSet overloads, Field.Visible is not tested; each
                // non-row-image field gets a column and the manager entry's Visible decides
                // whether it shows.
                for (int i = 0; i < mng.Count; i++)
                {
                    if (!mng[i].Field.IsRowImageResource)
                    {
                        DataGridViewColumn col;
                        if (!mng[i].Field.EditableInList)
                        {
                            if (mng[i].Field.IsAction)
                            {
                                col = AddActionColumn(gridView, (DataFieldAction)mng[i].Field);
                            }
                            else
                            {
                                col = AddColumn(gridView, mng[i].Field);
                                col.ReadOnly = true;
                            }
                        }
                        else
                        {
                            // Protected mode has no separate Bool branch: an editable Bool field
                            // that is not a check box gets a label-with-button column.
                            if (mng[i].Field.IsAction)
                            {
                                col = AddActionColumn(gridView, (DataFieldAction)mng[i].Field);
                            }
                            else if (mng[i].Field.IsEntity)
                            {
                                col = AddEntityColumn(gridView, mng[i].Field, false);
                            }
                            else if (mng[i].Field.IsCheckBox)
                            {
                                col = AddCheckBoxColumn(gridView, mng[i].Field);
                            }
                            else
                            {
                                col = AddColumnWithButton(gridView, mng[i].Field);
                            }
                        }
                        col.Tag = mng[i].Field;
                        if (mng[i].Field.LockSorting)
                        {
                            col.SortMode = DataGridViewColumnSortMode.NotSortable;
                        }
                        else
                        {
                            col.SortMode = DataGridViewColumnSortMode.Programmatic;
                        }
                        if (!string.IsNullOrWhiteSpace(mng[i].Field.Description))
                        {
                            col.HeaderCell.ToolTipText = mng[i].Field.Description;
                        }
                        col.HeaderCell.Style.Font = new Font(gridView.ColumnHeadersDefaultCellStyle.Font, GetDataFieldColumnFontStyle(mng[i].Field));
                        col.Visible = mng[i].Visible;
                    }
                }
            }
            else
            {
                for (int i = 0; i < mng.Count; i++)
                {
                    if (!mng[i].Field.IsRowImageResource)
                    {
                        DataGridViewColumn col = AddColumn(gridView, mng[i].Field);
                        col.ReadOnly = !mng[i].Field.EditableInList;
                        col.Tag = mng[i].Field;
                        // Outside protected mode, sortable columns keep the default sort mode of
                        // their column type rather than Programmatic.
                        if (mng[i].Field.LockSorting)
                        {
                            col.SortMode = DataGridViewColumnSortMode.NotSortable;
                        }
                        if (!string.IsNullOrWhiteSpace(mng[i].Field.Description))
                        {
                            col.HeaderCell.ToolTipText = mng[i].Field.Description;
                        }
                        if (mng[i].Field.CanJump || mng[i].Field.IsFinderInList)
                        {
                            if (mng[i].Field.CanJump && !mng[i].Field.IsFinderInList)
                            {
                                col.HeaderCell.Style.Font = new Font(gridView.ColumnHeadersDefaultCellStyle.Font, FontStyle.Underline);
                            }
                            else if (!mng[i].Field.CanJump && mng[i].Field.IsFinderInList)
                            {
                                col.HeaderCell.Style.Font = new Font(gridView.ColumnHeadersDefaultCellStyle.Font, FontStyle.Italic);
                            }
                            else
                            {
                                col.HeaderCell.Style.Font = new Font(gridView.ColumnHeadersDefaultCellStyle.Font, FontStyle.Italic | FontStyle.Underline);
                            }
                        }
                        col.Visible = mng[i].Visible;
                    }
                }
            }
            // Restores saved widths last, after all columns exist; a field that was not tagged in
            // the previous build keeps the width its helper gave it.
            for (int i = 0; i < gridView.Columns.Count; i++)
            {
                DataField DF = gridView.Columns[i].Tag as DataField;
                if (DF != null && WidthStore.ContainsKey(DF))
                {
                    gridView.Columns[i].Width = WidthStore[DF];
                }
            }
        }

        /// <summary>
        /// Rebuilds the grid from an ADO.NET table, one column per DataColumn in table order, each
        /// sized by its data type.
        /// </summary>
        public static void ResetColumnsByTable(DataGridView gridView, DataTable table)
        {
            gridView.Columns.Clear();
            gridView.AutoGenerateColumns = false;
            for (int i = 0; i < table.Columns.Count; i++)
            {
                DataGridViewColumn col = AddColumn(gridView, table.Columns[i]);
                col.Width = DefaultWidthByDataType(table.Columns[i].DataType);
            }
        }

        /// <summary>
        /// Default widths in pixels: numeric 100, DateTime 150, bool 75, anything else 200. Numeric
        /// is tested first, so whatever ReflectionUtils counts as numeric gets 100.
        /// </summary>
        public static int DefaultWidthByDataType(Type type)
        {
            if (ReflectionUtils.IsNumericDataType(type))
            {
                return 100;
            }
            else if (type.Equals(typeof(DateTime)))
            {
                return 150;
            }
            else if (type.Equals(typeof(bool)))
            {
                return 75;
            }
            else
            {
                return 200;
            }
        }

        /// <summary>
        /// Case-insensitive match under the current culture against each non-empty
        /// DataPropertyName; columns without a binding are skipped.
        /// </summary>
        public static bool GridContainsDataProperty(DataGridView gridView, string dataProperty)
        {
            for (int i = 0; i < gridView.Columns.Count; i++)
            {
                if (!string.IsNullOrEmpty(gridView.Columns[i].DataPropertyName) && gridView.Columns[i].DataPropertyName.Equals(dataProperty, StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first column in collection order whose binding matches case-insensitively,
        /// or null when none does.
        /// </summary>
        public static DataGridViewColumn GetGridColumnByDataProperty(DataGridView gridView, string dataProperty)
        {
            for (int i = 0; i < gridView.Columns.Count; i++)
            {
                if (!string.IsNullOrEmpty(gridView.Columns[i].DataPropertyName) && gridView.Columns[i].DataPropertyName.Equals(dataProperty, StringComparison.CurrentCultureIgnoreCase))
                {
                    return (gridView.Columns[i]);
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the button column of exact type DataGridViewButtonColumnEntiy that is linked to
        /// mainColumn for the given action; subclasses are not matched because the type test is by
        /// equality. mainColumn must already belong to a grid, since its DataGridView is read.
        /// </summary>
        public static DataGridViewColumn GetLinkedColumn(DataGridViewColumn mainColumn, EntityAction action)
        {
            for (int i = 0; i < mainColumn.DataGridView.Columns.Count; i++)
            {
                if (mainColumn.DataGridView.Columns[i].GetType().Equals(typeof(DataGridViewButtonColumnEntiy)) && ((DataGridViewButtonColumnEntiy)mainColumn.DataGridView.Columns[i]).LinkedColumn.Equals(mainColumn) && ((DataGridViewButtonColumnEntiy)mainColumn.DataGridView.Columns[i]).Action == action)
                {
                    return (mainColumn.DataGridView.Columns[i]);
                }
            }
            return null;
        }

        /// <summary>
        /// Copies the grid's current layout into sfs, keyed by DataPropertyName: width, hidden
        /// state, format, display position and header text. Existing entries are updated in place
        /// and new ones are created with the set's OwnerID; unbound columns are skipped.
        /// </summary>
        public static void ColumnsLayoutSave(DataGridView gridView, SettingFieldsSet sfs)
        {
            for (int i = 0; i < gridView.Columns.Count; i++)
            {
                if (!string.IsNullOrEmpty(gridView.Columns[i].DataPropertyName))
                {
                    if (sfs.ContainsKey(gridView.Columns[i].DataPropertyName))
                    {
                        SettingField SF = sfs[gridView.Columns[i].DataPropertyName];
                        SF.Width = gridView.Columns[i].Width;
                        SF.Hidden = !gridView.Columns[i].Visible;
                        SF.Format = gridView.Columns[i].DefaultCellStyle.Format;
                        // Order stores DisplayIndex, the on-screen position, not the collection
                        // index, so reordering done by dragging headers is captured.
                        SF.Order = gridView.Columns[i].DisplayIndex;
                        SF.Caption = gridView.Columns[i].HeaderText;
                    }
                    else
                    {
                        SettingField SF = new SettingField();
                        SF.FieldName = gridView.Columns[i].DataPropertyName;
                        SF.OwnerID = sfs.OwnerID;
                        SF.Width = gridView.Columns[i].Width;
                        SF.Hidden = !gridView.Columns[i].Visible;
                        SF.Format = gridView.Columns[i].DefaultCellStyle.Format;
                        SF.Order = gridView.Columns[i].DisplayIndex;
                        SF.Caption = gridView.Columns[i].HeaderText;
                        sfs.Add(SF.FieldName, SF);
                    }
                }
            }
        }

        /// <summary>
        /// Applies saved visibility, width and format to each column whose binding is a key in sfs,
        /// then display order. A zero or negative width is ignored, as is any width for a column
        /// marked not resizable; an empty format leaves the column's own format in place.
        /// </summary>
        public static void ColumnsLayoutRestore(DataGridView gridView, SettingFieldsSet sfs)
        {
            for (int i = 0; i < gridView.Columns.Count; i++)
            {
                string FName = gridView.Columns[i].DataPropertyName;
                if (sfs.ContainsKey(FName))
                {
                    gridView.Columns[i].Visible = !sfs[FName].Hidden;
                    if (sfs[FName].Width > 0 && gridView.Columns[i].Resizable != DataGridViewTriState.False)
                    {
                        gridView.Columns[i].Width = sfs[FName].Width;
                    }
                    if (!string.IsNullOrEmpty(sfs[FName].Format))
                    {
                        gridView.Columns[i].DefaultCellStyle.Format = sfs[FName].Format;
                    }
                }
            }
            // Display order is restored only when the grid lets users reorder columns.
            if (gridView.AllowUserToOrderColumns)
            {
                ColumnsOrderRestore(gridView, sfs);
            }
        }

        /// <summary>
        /// Snapshots the current layout into a new set for ownerID, lets the user edit it in
        /// FormSettingsFieldSetEdit, and returns the edited set on OK or null on any other result.
        /// The grid itself is not changed; applying the returned set is left to the caller.
        /// </summary>
        public static SettingFieldsSet ColumnsLayoutOrderEdit(DataGridView gridView,int ownerID)
        {
            SettingFieldsSet SFS = new SettingFieldsSet(ownerID);
            ColumnsLayoutSave(gridView, SFS);
            using (FormSettingsFieldSetEdit f = new FormSettingsFieldSetEdit())
            {
                f.SetFieldSet(SFS);
                if (f.ShowDialog() == DialogResult.OK)
                {
                    SFS = f.GetFieldSet();
                    return SFS;
                }
            }
            return null;
        }

        /// <summary>
        /// Unfreezes every frozen column and returns the highest collection index that was frozen,
        /// or -1 when none was. Scanning from the end means the first frozen column met is that
        /// highest index; for example frozen columns 0 and 1 give 1.
        /// </summary>
        public static int RemoveAnyFrozenColumns(DataGridView gridView)
        {
            int FixLastIndex = -1;
            for (int j = gridView.Columns.Count - 1; j >= 0; j--)
            {
                if (gridView.Columns[j].Frozen)
                {
                    if (FixLastIndex == -1)
                    {
                        FixLastIndex = j;
                    }
                    gridView.Columns[j].Frozen = false;
                }
            }
            return FixLastIndex;
        }

        /// <summary>
        /// Reorders visible columns to follow the saved order. Freezing is lifted before the
        /// DisplayIndex changes and put back after them by collection index.
        /// </summary>
        public static void ColumnsOrderRestore(DataGridView gridView, SettingFieldsSet sfs)
        {
            int FixLastIndex = RemoveAnyFrozenColumns(gridView);
            List<SettingField> List = sfs.GetOrderedSettingFielList();
            int Index = 0;
            for (int i = 0; i < List.Count; i++)
            {
                if (GridContainsDataProperty(gridView, List[i].FieldName))
                {
                    DataGridViewColumn C = GetGridColumnByDataProperty(gridView, List[i].FieldName);
                    // Only visible columns take positions, counted from 0 without gaps; for
                    // example saved order A, B, C with B hidden gives A display index 0 and C
                    // display index 1.
                    if (C.Visible)
                    {
                        C.DisplayIndex = Index;
                        Index++;
                    }
                }
            }
            // Refreezes columns 0 through FixLastIndex in collection order; with FixLastIndex -1
            // none are refrozen.
            for (int i = 0; i < gridView.ColumnCount; i++)
            {
                if (i <= FixLastIndex)
                {
                    gridView.Columns[i].Frozen = true;
                }
            }
        }

        /// <summary>
        /// Serializes widths as index=width pairs joined by semicolons in collection order, for
        /// example widths 100, 150 and 75 give "0=100;1=150;2=75"; SetColumnsWithSerializeString
        /// reads this format back.
        /// </summary>
        public static string GetColumnsWidthSerializeString(DataGridView gridView)
        {
            System.Text.StringBuilder Text = new System.Text.StringBuilder();
            for (int i = 0; i < gridView.Columns.Count; i++)
            {
                if (i > 0)
                {
                    Text.Append(";");
                }
                Text.Append(i);
                Text.Append("=");
                Text.Append(gridView.Columns[i].Width);
            }
            return Text.ToString();
        }

        /// <summary>
        /// Applies a string from GetColumnsWidthSerializeString. A pair is applied only when both
        /// parts parse as integers, the index is inside the column range, the width exceeds 10 and
        /// the column's Resizable is explicitly True rather than NotSet; anything else, such as
        /// "3=abc" or "9=80" on a five-column grid, is skipped silently.
        /// </summary>
        public static void SetColumnsWithSerializeString(DataGridView gridView, string serializeString)
        {
            string[] SA = serializeString.Split(';');
            foreach (string s in SA)
            {
                string[] ss = s.Split('=');
                if (ss.Length == 2)
                {
                    int columnIndex, newWidth;
                    if (int.TryParse(ss[0], out columnIndex)
                        && int.TryParse(ss[1], out newWidth)
                        && columnIndex >= 0 && columnIndex < gridView.Columns.Count
                        && newWidth > 10
                        && gridView.Columns[columnIndex].Resizable == DataGridViewTriState.True)
                    {
                        gridView.Columns[columnIndex].Width = newWidth;
                    }
                }
            }
        }

        /// <summary>
        /// Same case-insensitive search as GetGridColumnByDataProperty, but Equals is called on
        /// dataPropertyName, so it must not be null.
        /// </summary>
        public static DataGridViewColumn FindGridColumnByDataProperty(DataGridView gridView, string dataPropertyName)
        {
            for (int i = 0; i < gridView.Columns.Count; i++)
            {
                if (!string.IsNullOrEmpty(gridView.Columns[i].DataPropertyName) && dataPropertyName.Equals(gridView.Columns[i].DataPropertyName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return gridView.Columns[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Gives the grid a window-colored background and cells, with a light blue selection.
        /// </summary>
        public static void StyleGridDefault(DataGridView grid)
        {
            grid.BackgroundColor = SystemColors.Window;
            grid.DefaultCellStyle.BackColor = SystemColors.Window;
            grid.DefaultCellStyle.ForeColor = SystemColors.WindowText;
            grid.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.LightBlue;
            grid.DefaultCellStyle.SelectionForeColor = SystemColors.WindowText;
        }

        /// <summary>
        /// Applies the base style first and then overrides the selection color with AliceBlue;
        /// calling StyleGridDefault afterwards would put LightBlue back. The remaining properties
        /// set the GingerDataGridView's own selected-cell colors and the inset/outset borders drawn
        /// around editable selected cells.
        /// </summary>
        public static void StyleGingerGridDefault(GingerDataGridView grid)
        {
            StyleGridDefault(grid);
            grid.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.AliceBlue;
            grid.SelectedCellBackColor = SystemColors.Highlight;
            grid.SelectedCellForeColor = SystemColors.HighlightText;
            grid.SelectedCellBackColorReadOnly = Color.LightBlue;
            grid.SelectedCellForeColorReadOnly = System.Drawing.SystemColors.WindowText;
            grid.SelectedCellEditabletBorderStyleBottom = DataGridViewAdvancedCellBorderStyle.Outset;
            grid.SelectedCellEditabletBorderStyleLeft = DataGridViewAdvancedCellBorderStyle.Inset;
            grid.SelectedCellEditabletBorderStyleRight = DataGridViewAdvancedCellBorderStyle.Outset;
            grid.SelectedCellEditabletBorderStyleTop = DataGridViewAdvancedCellBorderStyle.Inset;         
        }

        /// <summary>
        /// True only for the three text-bearing column types matched by exact type: text box,
        /// entity-label and label-button columns; an out-of-range index returns false instead of
        /// throwing.
        /// </summary>
        public static bool GridColumnHasText(DataGridView grid, int columnIndex)
        {
            if (columnIndex < 0 || columnIndex >= grid.ColumnCount)
            {
                return false;
            }
            Type ColumnType = grid.Columns[columnIndex].GetType();
            if (ColumnType.Equals(typeof(DataGridViewTextBoxColumn)))
            {
                return true;
            }
            else if (ColumnType.Equals(typeof(DataGridViewLableEntityActionButtonsColumn)))
            {
                return true;
            }
            else if (ColumnType.Equals(typeof(DataGridViewLabelButtonColumn)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Image and check box columns, matched by exact type, are the ones treated as not
        /// formatted.
        /// </summary>
        public static bool IsNotFormattedColumn(DataGridViewColumn col)
        {
            Type ColType = col.GetType();
            if (ColType.Equals(typeof(DataGridViewImageColumn)))
            {
                return true;
            }
            if (ColType.Equals(typeof(DataGridViewCheckBoxColumn)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Creates a virtual-mode grid for lst: the list is kept in Tag, columns are built with
        /// their DataField in Tag, and the row count is the number of items found by enumerating
        /// the list once. Values are not stored in the grid; Grid_CellValueNeeded fetches each on
        /// demand. RowCount is set only here, so a later change in the list's size is not picked up
        /// by this method.
        /// </summary>
        public static GingerDataGridView CreateGridView(IGingerDataList lst)
        {
            GingerDataGridView Grid = new GingerDataGridView();
            Grid.Tag = lst;
            Grid.DoubleBuffered = true;
            Grid.AllowUserToAddRows = false;
            Grid.AllowUserToDeleteRows = false;
            Grid.AllowUserToResizeRows = false;
            Grid.VirtualMode = true;
            Grid.RowHeadersVisible = false;
            // linkFieldAsTag must be true, because Grid_CellValueNeeded reads each column's
            // DataField from its Tag.
            ResetColumnsByDataFields((DataGridView)Grid, lst.DataFields, true);
            int C = 0;
            foreach (IGingerData D in lst)
            {
                C++;
            }
            Grid.RowCount = C;
            Grid.CellValueNeeded += Grid_CellValueNeeded;
            return Grid;
        }

        /// <summary>
        /// Supplies one virtual-mode cell: the row index picks the item at that position in the
        /// list's enumeration order, and the column's tagged DataField selects which value to read
        /// from it.
        /// </summary>
        private static void Grid_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            GingerDataGridView Grid = sender as GingerDataGridView;
            DataField DF = Grid.Columns[e.ColumnIndex].Tag as DataField;
            IGingerDataList lst = Grid.Tag as IGingerDataList;
            e.Value = lst.ElementAt(e.RowIndex).GetValue(DF);
        }
    }
}
