// Stand-in for CAdESCOM's CADESCOM_CONTENT_ENCODING_TYPE (CryptoPro COM, Windows only).
namespace CAdESCOM
{
    public enum CADESCOM_CONTENT_ENCODING_TYPE
    {
        CADESCOM_STRING_TO_UCS2LE = 0,
        CADESCOM_BASE64_TO_BINARY = 1
    }
}
