namespace GingerCore
{
    /// <summary>
    /// A list that colours its cells by conditions on the values of its rows.
    /// </summary>
    public interface IDataListColorFormatter
    {
        bool IsFieldColorFormating(DataField df);

        /// <summary>
        /// True when a condition holds for the cell; colors are then the default colours with the
        /// condition's colours and style laid over them.
        /// </summary>
        bool CheckColors(DataField df, int rowIndex, ColorsValue defaultColors, out ColorsValue colors);
    }
}
