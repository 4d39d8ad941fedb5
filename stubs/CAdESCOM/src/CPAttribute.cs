// Stand-in for CAdESCOM's CPAttribute (CryptoPro COM, Windows only): a signed attribute.
namespace CAdESCOM
{
    public class CPAttribute
    {
        public CADESCOM_ATTRIBUTE Name { get; set; }

        public object Value { get; set; }
    }
}
