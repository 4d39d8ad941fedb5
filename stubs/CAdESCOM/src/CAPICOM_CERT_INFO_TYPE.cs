// Stand-in for CAPICOM's CAPICOM_CERT_INFO_TYPE (CryptoPro COM, Windows only).
namespace CAPICOM
{
    public enum CAPICOM_CERT_INFO_TYPE
    {
        CAPICOM_CERT_INFO_SUBJECT_SIMPLE_NAME = 0
    }
}
