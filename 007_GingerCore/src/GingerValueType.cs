namespace GingerCore
{
    /// <summary>
    /// The kind of value a field holds. Spellings that name the same kind are aliases; Date, Time,
    /// DateTime, Text and Decimal stay distinct because the import mapping switches on them.
    /// </summary>
    public enum GingerValueType
    {
        Text,
        StringValue = Text,
        vtString = Text,
        Bool,
        Boolean = Bool,
        BoolValue = Bool,
        SwitchBool = Bool,
        YesNo = Bool,
        Int,
        IntValue = Int,
        Integral = Int,
        vtInteger = Int,
        Number = Int,
        Decimal,
        DecimalValue = Decimal,
        Float = Decimal,
        Double = Decimal,
        vtFloat = Decimal,
        Currency = Decimal,
        DateTime,
        DateTimeValue = DateTime,
        Date,
        Time,
        Compaund,
        CompaundValue = Compaund,
        Entity,
        EntityGuid = Entity,
        Component = Entity,
        Enum,
        Serial,
        Serialable = Serial,
        CompaundSerialObject = Serial,
        PopUp,
        Hyperlink,
        MultyField,
        Image
    }
}
