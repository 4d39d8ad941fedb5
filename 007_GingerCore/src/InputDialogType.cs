/*
 * Five kinds of input dialog a caller can ask for.
 */
namespace GingerCore
{
    public enum InputDialogType
    {
        Default,
        OkCancel,
        AddDialog,
        UpdateDialog,
        InputParams
    }
}
