/*
 * Describes an export format by its display name, type, filter and extension strings.
 */
namespace GingerCore
{
    public interface IExporter
    {
        string DisplayName { get; }
        ExportType TypeExport { get; }
        string ExportFilter { get; }
        string ExportString { get; }
        string SourceExtensionString { get; }
    }
}
