namespace GingerCore
{
    /// <summary>
    /// The extension form of ValueUtils.ValueAsInteger (v.ValueAsInteger(-1)).
    /// </summary>
    public static class ValueUtilsExtensions
    {
        public static int ValueAsInteger(this object value, int defaultValue = 0)
        {
            return ValueUtils.ValueAsInteger(value, defaultValue);
        }
    }
}
