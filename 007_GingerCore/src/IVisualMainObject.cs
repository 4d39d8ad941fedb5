/*
 * Declares how the main window finds WinForms controls by type, either across the whole window or
 * within a given VisualElementLocation, and how it reports the active control of a location; the
 * typed lookups all take a GingerContext.
 */
using System;
using System.Windows.Forms;

namespace GingerCore
{
    /// <summary>
    /// The program's main window: it hosts the elements the visual manager shows.
    /// </summary>
    public interface IVisualMainObject
    {
        GingerAppManager AppManager { get; set; }

        Control FindControlMain(Type controlType, GingerContext propertiesContext);

        Control[] GetControlsOfType(VisualElementLocation location, Type controlType, GingerContext propertiesContext);

        Control[] SelectControls(VisualElementLocation location, Type controlType, GingerContext propertiesContext, bool subClassAlso = false);

        Control FindControl(VisualElementLocation location, Type controlType, GingerContext propertiesContext, bool subClassAlso = false);

        Control GetActiveControl(VisualElementLocation location);
    }
}
