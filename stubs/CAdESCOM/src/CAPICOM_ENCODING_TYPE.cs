// Stand-in for CAdESCOM's CAPICOM_ENCODING_TYPE (CryptoPro COM, Windows only).
namespace CAdESCOM
{
    public enum CAPICOM_ENCODING_TYPE
    {
        CAPICOM_ENCODE_BASE64 = 0
    }
}
