/*
 * Signs text as CAdES-BES through CAdESCOM with a certificate the user picks from the current
 * user's "My" store. Both selection methods open that store read-only, wrap each certificate in a
 * CertificatHolder for the pick-list call and close the store afterwards. The static Sign asks for
 * a certificate on every call. An instance stores one through SetSelectedSerificate, then signs
 * any number of texts with it through SignBySelectedSerificate, which needs that call to have come
 * first.
 */
using CAPICOM;
using CAdESCOM;
using WeldaRel;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace chznak
{
    public class CZSigner
    {
        /// <summary>
        /// Kept between calls: SetSelectedSerificate sets it and SignBySelectedSerificate reads it,
        /// throwing while it is null.
        /// </summary>
        CAPICOM.ICertificate _selectedSertificate = null;

        /// <summary>
        /// Returns the thumbprint of the chosen certificate, or an empty string when the selection
        /// call reports no choice.
        /// </summary>
        public static string SelectSertificatThumb()
        {
            string res = string.Empty;
            CAdESCOM.CPStore store = new CAdESCOM.CPStore();
            store.Open(CAPICOM.CAPICOM_STORE_LOCATION.CAPICOM_CURRENT_USER_STORE, "My", CAPICOM.CAPICOM_STORE_OPEN_MODE.CAPICOM_STORE_OPEN_READ_ONLY);
            List<CertificatHolder> holders = new List<CertificatHolder>();

            foreach (CAPICOM.ICertificate cert in store.Certificates.Cast<CAPICOM.ICertificate>())
            {
                holders.Add(new CertificatHolder(cert));
            }

            object selected;
            if (InputUtils.SelectItem(holders.ToArray(), "Выбор сертификата", "Выберите сертификат из списка", out selected, null))
            {
                res = (selected as CertificatHolder).Certificat.Thumbprint;
            }
            store.Close();
            return res;
        }

        /// <summary>
        /// Makes the same selection as SelectSertificatThumb but returns the certificate itself, or
        /// null when nothing is chosen.
        /// </summary>
        static CAPICOM.ICertificate SelectSertificat()
        {
            CAPICOM.ICertificate res = null;
            CAdESCOM.CPStore store = new CAdESCOM.CPStore();
            store.Open(CAPICOM.CAPICOM_STORE_LOCATION.CAPICOM_CURRENT_USER_STORE, "My", CAPICOM.CAPICOM_STORE_OPEN_MODE.CAPICOM_STORE_OPEN_READ_ONLY);
            List<CertificatHolder> holders = new List<CertificatHolder>();

            foreach (CAPICOM.ICertificate cert in store.Certificates.Cast<CAPICOM.ICertificate>())
            {
                holders.Add(new CertificatHolder(cert));
            }

            object selected;
            if (InputUtils.SelectItem(holders.ToArray(),"Выбор сертификата", "Выберите сертификат из списка", out selected, null))
            {
                res = (selected as CertificatHolder).Certificat;
            }
            store.Close();
            return res;
        }

        public static string Sign(string txt, bool detached)
        {
            // Only the trimmed text is signed: " abc " becomes the bytes 61 62 63, which are
            // passed below as the Base64 text "YWJj".
            byte[] bytes = ASCIIEncoding.ASCII.GetBytes(txt.Trim());

            CAdESCOM.CPSigner oSigner;
            CAdESCOM.CPAttribute oAttribute;

            try
            {
                oSigner = new CAdESCOM.CPSigner();
            }
            catch (Exception ex)
            {
                throw new Exception("Unable to create signer", ex);
            }

            oSigner.Certificate = SelectSertificat();

            oAttribute = new CAdESCOM.CPAttribute();
            oAttribute.Name = CAdESCOM.CADESCOM_ATTRIBUTE.CADESCOM_AUTHENTICATED_ATTRIBUTE_SIGNING_TIME;
            // The signing time is added as an authenticated attribute, so the signature covers it;
            // DateTime.Now gives local clock time.
            oAttribute.Value = DateTime.Now;
            oSigner.AuthenticatedAttributes2.Add(oAttribute);
           
            var signedData = new CAdESCOM.CadesSignedData() as ICPSignedData5;
            // BASE64_TO_BINARY makes the library decode Content before signing, so the signature
            // covers the raw bytes and not the Base64 text.
            signedData.ContentEncoding = CAdESCOM.CADESCOM_CONTENT_ENCODING_TYPE.CADESCOM_BASE64_TO_BINARY;
            signedData.Content = Convert.ToBase64String(bytes);
            
            // When detached is true, the returned Base64 signature leaves out the content, so
            // whoever verifies it needs the same trimmed text.
            return signedData.SignCades(oSigner, CAdESCOM.CADESCOM_CADES_TYPE.CADESCOM_CADES_BES, detached,CAdESCOM.CAPICOM_ENCODING_TYPE.CAPICOM_ENCODE_BASE64);            

        }

        public bool SetSelectedSerificate()
        {
            // Replaces any earlier choice; cancelling the selection sets it to null and returns
            // false.
            _selectedSertificate = CZSigner.SelectSertificat();
            if (_selectedSertificate == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }


        public string SignBySelectedSerificate( string txt, bool detached = false)
        {
            if (_selectedSertificate == null)
            {
                throw new Exception("Сертификат не выбран");
            }

            byte[] bytes = ASCIIEncoding.ASCII.GetBytes(txt.Trim());

            CAdESCOM.CPSigner oSigner;
            CAdESCOM.CPAttribute oAttribute;

            try
            {
                oSigner = new CAdESCOM.CPSigner();
            }
            catch (Exception ex)
            {
                throw new Exception("Unable to create signer", ex);
            }

            // Uses the stored certificate instead of asking again; the remaining steps match Sign.
            oSigner.Certificate = _selectedSertificate;

            oAttribute = new CAdESCOM.CPAttribute();
            oAttribute.Name = CAdESCOM.CADESCOM_ATTRIBUTE.CADESCOM_AUTHENTICATED_ATTRIBUTE_SIGNING_TIME;
            oAttribute.Value = DateTime.Now;
            oSigner.AuthenticatedAttributes2.Add(oAttribute);

            var signedData = new CAdESCOM.CadesSignedData() as ICPSignedData5;
            signedData.ContentEncoding = CAdESCOM.CADESCOM_CONTENT_ENCODING_TYPE.CADESCOM_BASE64_TO_BINARY;
            signedData.Content = Convert.ToBase64String(bytes);

            return signedData.SignCades(oSigner, CAdESCOM.CADESCOM_CADES_TYPE.CADESCOM_CADES_BES, detached, CAdESCOM.CAPICOM_ENCODING_TYPE.CAPICOM_ENCODE_BASE64);

        }        


    }
}
