using GingerCore.Config;
using System;

namespace GingerCore
{
    /// <summary>
    /// A browser on screen: helpers read its collection and current row and follow its position.
    /// </summary>
    public interface IVisualGingerDataBrowser
    {
        IGingerDataObjectsCollection Collection { get; }

        ConfigItem Configuration { get; }

        IGingerValuesContext CurrentContext { get; }

        event EventHandler<GingerContextEventArgs> SelectContext;

        event EventHandler<IntegerEventArgs> PositionChanged;
    }
}
