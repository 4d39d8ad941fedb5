// Stand-in for CAdESCOM's CadesSignedData (CryptoPro COM, Windows only): a CAdES-BES signature
// made with SignedCms over the signer's certificate (with its private key) from the user's
// store, the signing time as a signed attribute, Base64 output.
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Text;
using CAPICOM;

namespace CAdESCOM
{
    public class CadesSignedData : ICPSignedData5
    {
        public CADESCOM_CONTENT_ENCODING_TYPE ContentEncoding { get; set; }

        public string Content { get; set; }

        public string SignCades(CPSigner signer, CADESCOM_CADES_TYPE cadesType, bool detached, CAPICOM_ENCODING_TYPE encodingType)
        {
            Certificate certificate = signer == null ? null : signer.Certificate as Certificate;
            if (certificate == null)
            {
                throw new CryptographicException("Не задан сертификат подписи");
            }
            if (!certificate.X509.HasPrivateKey)
            {
                throw new CryptographicException("У сертификата нет закрытого ключа: " + certificate.X509.Subject);
            }
            byte[] data = ContentEncoding == CADESCOM_CONTENT_ENCODING_TYPE.CADESCOM_BASE64_TO_BINARY
                ? Convert.FromBase64String(Content ?? string.Empty)
                : Encoding.Unicode.GetBytes(Content ?? string.Empty);
            SignedCms cms = new SignedCms(new ContentInfo(data), detached);
            CmsSigner cmsSigner = new CmsSigner(SubjectIdentifierType.IssuerAndSerialNumber, certificate.X509);
            cmsSigner.IncludeOption = System.Security.Cryptography.X509Certificates.X509IncludeOption.EndCertOnly;
            foreach (CPAttribute attribute in signer.AuthenticatedAttributes2.Items)
            {
                if (attribute.Name == CADESCOM_ATTRIBUTE.CADESCOM_AUTHENTICATED_ATTRIBUTE_SIGNING_TIME)
                {
                    cmsSigner.SignedAttributes.Add(new Pkcs9SigningTime(Convert.ToDateTime(attribute.Value)));
                }
            }
            cms.ComputeSignature(cmsSigner, true);
            return Convert.ToBase64String(cms.Encode());
        }
    }
}
