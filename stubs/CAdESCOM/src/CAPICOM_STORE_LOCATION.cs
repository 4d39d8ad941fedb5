// Stand-in for CAPICOM's CAPICOM_STORE_LOCATION (CryptoPro COM, Windows only).
namespace CAPICOM
{
    public enum CAPICOM_STORE_LOCATION
    {
        CAPICOM_CURRENT_USER_STORE = 2
    }
}
