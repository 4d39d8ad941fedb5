namespace GingerCore.BuisnessObjects
{
    /// <summary>
    /// Samples of the requisites XML the business objects read (SetSerializeString).
    /// </summary>
    public static class IdentitySample
    {
        public const string ContragentXML = "<Contragent><Name>ООО \"Образец\"</Name><INN>7700000000</INN><KPP>770001001</KPP></Contragent>";
    }
}
