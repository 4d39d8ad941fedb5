namespace GingerCore
{
    /// <summary>
    /// The position and size of a window, kept under its name.
    /// </summary>
    public class SettingForm
    {
        public string FormName { get; set; }
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
