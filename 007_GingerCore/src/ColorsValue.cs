namespace GingerCore
{
    /// <summary>
    /// Cell colours as packed ARGB values (Color.ToArgb) and a font style.
    /// </summary>
    public class ColorsValue
    {
        public int ForeColorValue { get; set; }

        public int BackColorValue { get; set; }

        public StyleFont Style { get; set; } = StyleFont.None;
    }
}
