// Stand-in for CAPICOM's ICertificate (CryptoPro COM, Windows only): a certificate of the
// user's store.
using System;

namespace CAPICOM
{
    public interface ICertificate
    {
        string Thumbprint { get; }

        DateTime ValidToDate { get; }

        string GetInfo(CAPICOM_CERT_INFO_TYPE infoType);
    }
}
