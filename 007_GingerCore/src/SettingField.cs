namespace GingerCore
{
    /// <summary>
    /// How the user left one column of a list: width, order, visibility, format and caption.
    /// </summary>
    public class SettingField
    {
        public int OwnerID { get; set; }
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public int Width { get; set; }
        public int Order { get; set; }
        public bool Hidden { get; set; }
        public string Format { get; set; }
    }
}
