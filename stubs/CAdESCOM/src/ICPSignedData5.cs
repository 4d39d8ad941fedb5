// Stand-in for CAdESCOM's ICPSignedData5 (CryptoPro COM, Windows only).
namespace CAdESCOM
{
    public interface ICPSignedData5
    {
        CADESCOM_CONTENT_ENCODING_TYPE ContentEncoding { get; set; }

        string Content { get; set; }

        string SignCades(CPSigner signer, CADESCOM_CADES_TYPE cadesType, bool detached, CAPICOM_ENCODING_TYPE encodingType);
    }
}
