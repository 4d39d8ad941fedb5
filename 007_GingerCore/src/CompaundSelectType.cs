namespace GingerCore
{
    /// <summary>
    /// How the value of a compound field is chosen: from a reference book, from an entity, from
    /// the field's own key-value pairs, or not at all (Abstract).
    /// </summary>
    public enum CompaundSelectType
    {
        Undefined = 0,
        NotDefined = Undefined,
        Reference = 1,
        ComboReference = Reference,
        Configuration = Reference,
        Entity = 2,
        EntitySelect = Entity,
        Static = 3,
        Abstract = 4
    }
}
