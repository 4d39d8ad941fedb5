// Stand-in for CAPICOM's Certificate object (CryptoPro COM, Windows only): an X509Certificate2
// of the user's store.
using System;
using System.Security.Cryptography.X509Certificates;

namespace CAPICOM
{
    public class Certificate : ICertificate
    {
        public Certificate(X509Certificate2 certificate)
        {
            X509 = certificate;
        }

        public X509Certificate2 X509 { get; }

        public string Thumbprint
        {
            get { return X509.Thumbprint; }
        }

        public DateTime ValidToDate
        {
            get { return X509.NotAfter; }
        }

        public string GetInfo(CAPICOM_CERT_INFO_TYPE infoType)
        {
            switch (infoType)
            {
                case CAPICOM_CERT_INFO_TYPE.CAPICOM_CERT_INFO_SUBJECT_SIMPLE_NAME:
                    return X509.GetNameInfo(X509NameType.SimpleName, false);
                default:
                    throw new ArgumentOutOfRangeException(nameof(infoType));
            }
        }
    }
}
