// LanbeVex files name these without importing GingerCore; DockDirectin is BitButtonTabContainer's
// spelling of DMDockDirection.
global using CompaundItem = GingerCore.CompaundItem;
global using CompaundItemEventArgs = GingerCore.CompaundItemEventArgs;
global using DockDirectin = LanbeVex.DMDockDirection;
