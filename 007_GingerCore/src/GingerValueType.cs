namespace GingerCore
{
    /// <summary>
    /// The kind of value a field holds. Spellings that name the same kind are aliases; Date, Time,
    /// DateTime, Text and Decimal stay distinct because the import mapping switches on them.
    /// </summary>
    public enum GingerValueType
    {
        Text = 0,
        StringValue = Text,
        vtString = Text,
        Bool = 1,
        Boolean = Bool,
        BoolValue = Bool,
        SwitchBool = Bool,
        YesNo = Bool,
        Int = 2,
        IntValue = Int,
        Integral = Int,
        vtInteger = Int,
        Number = Int,
        Decimal = 3,
        DecimalValue = Decimal,
        Float = Decimal,
        Double = Decimal,
        vtFloat = Decimal,
        Currency = Decimal,
        DateTime = 4,
        DateTimeValue = DateTime,
        Date = 5,
        Time = 6,
        Compaund = 7,
        CompaundValue = Compaund,
        Entity = 8,
        EntityGuid = Entity,
        Component = 9,
        Enum = 10,
        Serial = 11,
        Serialable = Serial,
        CompaundSerialObject = Serial,
        PopUp = 12,
        Hyperlink = 13,
        MultyField = 14,
        Image = 15
    }
}
