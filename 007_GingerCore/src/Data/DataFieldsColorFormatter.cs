namespace GingerCore.Data
{
    /// <summary>
    /// Colours the cells of a list by the conditions of a DataFieldsColorFormatBuilder: the
    /// list's own builder when the list is IColorFormatEditable, unless Builder is set.
    /// A list implements IDataListColorFormatter by handing the calls to one of these.
    /// </summary>
    public class DataFieldsColorFormatter : IDataListColorFormatter
    {
        private DataFieldsColorFormatBuilder _builder;

        public DataFieldsColorFormatter()
        {

        }

        public DataFieldsColorFormatter(IGingerDataObjectsCollection collection)
        {
            Collection = collection;
        }

        public IGingerDataObjectsCollection Collection { get; set; }

        public DataFieldsColorFormatBuilder Builder
        {
            get { return _builder ?? (Collection as IColorFormatEditable)?.ColorFormatBuilder; }
            set { _builder = value; }
        }

        public bool IsFieldColorFormating(DataField df)
        {
            DataFieldsColorFormatBuilder builder = Builder;
            return Collection != null && builder != null && builder.IsFieldColorFormating(df);
        }

        public bool CheckColors(DataField df, int rowIndex, ColorsValue defaultColors, out ColorsValue colors)
        {
            colors = null;
            DataFieldsColorFormatBuilder builder = Builder;
            if (Collection == null || builder == null || rowIndex < 0 || rowIndex >= Collection.Count)
            {
                return false;
            }
            return builder.CheckColors(df, name => Collection.GetValue(name, rowIndex), defaultColors, out colors);
        }
    }
}
