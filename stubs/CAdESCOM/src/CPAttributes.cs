// Stand-in for CAdESCOM's CPAttributes (CryptoPro COM, Windows only): the signed attributes
// of a signer.
using System.Collections.Generic;

namespace CAdESCOM
{
    public class CPAttributes
    {
        internal List<CPAttribute> Items { get; } = new List<CPAttribute>();

        public void Add(CPAttribute attribute)
        {
            Items.Add(attribute);
        }
    }
}
