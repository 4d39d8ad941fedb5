// Stand-in for CAdESCOM's CPStore (CryptoPro COM, Windows only): the user's certificate store
// read through X509Store.
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using CAPICOM;

namespace CAdESCOM
{
    public class CPStore
    {
        private X509Store _store;

        public Certificates Certificates { get; private set; } = new Certificates(new List<ICertificate>());

        public void Open(CAPICOM_STORE_LOCATION location, string name, CAPICOM_STORE_OPEN_MODE mode)
        {
            _store = new X509Store(name, StoreLocation.CurrentUser);
            _store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
            List<ICertificate> items = new List<ICertificate>();
            foreach (X509Certificate2 certificate in _store.Certificates)
            {
                items.Add(new Certificate(certificate));
            }
            Certificates = new Certificates(items);
        }

        public void Close()
        {
            if (_store != null)
            {
                _store.Close();
                _store = null;
            }
        }
    }
}
