// Stand-in for CAdESCOM's CADESCOM_CADES_TYPE (CryptoPro COM, Windows only).
namespace CAdESCOM
{
    public enum CADESCOM_CADES_TYPE
    {
        CADESCOM_CADES_BES = 1
    }
}
