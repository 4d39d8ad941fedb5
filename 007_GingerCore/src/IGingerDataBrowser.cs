/*
 * Declares a data browser that receives a data collection with its configuration and selection
 * mode, exposes both back, and raises context events.
 */
using GingerCore.Config;
using System;

namespace GingerCore
{

    public interface IGingerDataBrowser
    {
        /// <summary>
        /// Callers that omit the mode get DataBrowserSelectionMode.none.
        /// </summary>
        void SetDataCollection(IGingerDataObjectsCollection collection, ConfigItem config, DataBrowserSelectionMode mode = DataBrowserSelectionMode.none);
        ConfigItem Configuration { get; }
        IGingerDataObjectsCollection Collection { get; }
        event EventHandler<GingerContextEventArgs> SelectContext;
    }
}
