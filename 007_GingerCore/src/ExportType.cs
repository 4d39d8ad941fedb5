/*
 * Names the kinds of export target; a file is the only kind.
 */
namespace GingerCore
{
    public enum ExportType
    {
        File
    }
}
