// Stand-in for CAdESCOM's CADESCOM_ATTRIBUTE (CryptoPro COM, Windows only).
namespace CAdESCOM
{
    public enum CADESCOM_ATTRIBUTE
    {
        CADESCOM_AUTHENTICATED_ATTRIBUTE_SIGNING_TIME = 0
    }
}
