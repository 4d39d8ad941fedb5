/*
 * Font style choices: none, bold, italic or strike-out, one at a time.
 */
namespace GingerCore
{
    public enum StyleFont
    {
        None,
        Bold,
        Italic,
        StrikeOut
    }
}
