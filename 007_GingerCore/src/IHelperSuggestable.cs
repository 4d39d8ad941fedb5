using GingerCore.Config;
using GingerCore.Data;
using System;

namespace GingerCore
{
    /// <summary>
    /// A helper that offers a value under SuggestKey to the active document or browser.
    /// </summary>
    public interface IHelperSuggestable
    {
        string SuggestKey { get; }

        event EventHandler<ResponsableGingerContextEventArgs> OnSuggest;
    }
}
