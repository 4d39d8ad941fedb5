// Stand-in for CAPICOM's CAPICOM_STORE_OPEN_MODE (CryptoPro COM, Windows only).
namespace CAPICOM
{
    public enum CAPICOM_STORE_OPEN_MODE
    {
        CAPICOM_STORE_OPEN_READ_ONLY = 0
    }
}
