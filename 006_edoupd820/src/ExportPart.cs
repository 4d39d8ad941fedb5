namespace edoupd820
{
    /// <summary>
    /// Where an exported field goes: the document's title or each goods row.
    /// </summary>
    public enum ExportPart
    {
        title,
        row
    }
}
