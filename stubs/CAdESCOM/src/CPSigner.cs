// Stand-in for CAdESCOM's CPSigner (CryptoPro COM, Windows only): the certificate that signs and
// the attributes it signs with.
using CAPICOM;

namespace CAdESCOM
{
    public class CPSigner
    {
        public ICertificate Certificate { get; set; }

        public CPAttributes AuthenticatedAttributes2 { get; } = new CPAttributes();
    }
}
