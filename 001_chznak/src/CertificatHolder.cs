/*
 * Wraps a CAPICOM certificate for selection lists and reports its expiry date, along with a text
 * made of the subject simple name and that date.
 */
using System;

namespace chznak
{
    public class CertificatHolder
    {
        private DateTime GetExpiredDate()
        {
            if (Certificat == null)
            {
                // A missing certificate reports 1 January 2000 as its expiry instead of failing.
                return new DateTime(2000, 1, 1);
            }
            return Certificat.ValidToDate;
        }

        public CertificatHolder(CAPICOM.ICertificate value)
        {
            Certificat = value;
        }

        public CAPICOM.ICertificate Certificat { get; }

        public DateTime ValidToDate
        {
            get
            {
                return GetExpiredDate();
            }
        }

        public override string ToString()
        {
            if (Certificat == null)
            {
                // Without a certificate, the default object text is used.
                return base.ToString();
            }
            else
            {
                return Certificat.GetInfo(CAPICOM.CAPICOM_CERT_INFO_TYPE.CAPICOM_CERT_INFO_SUBJECT_SIMPLE_NAME) + " (действителен до " + GetExpiredDate().ToShortDateString() + ")";
            }
            
        }
    }
}
