/*
 * Lists source kinds for a data set reader; File is the only member.
 */
namespace GingerCore
{
    public enum DataSetReaderSourceType
    {
        File
    }
}
