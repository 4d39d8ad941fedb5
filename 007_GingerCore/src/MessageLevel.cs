/*
 * Three severities, Info 0, Warning 1 and Error 2, each with alias spellings of the same number,
 * so any spelling compares equal.
 */
namespace GingerCore
{
    public enum MessageLevel
    {
        Info = 0,
        INFO = Info,
        Information = Info,
        Normal = Info,
        normal = Info,
        Warning = 1,
        WARNING = Warning,
        Warn = Warning,
        warning = Warning,
        Error = 2,
        ERROR = Error,
        error = Error,
        Exception = Error
    }
}
