// Stand-in for CAPICOM's Certificates collection (CryptoPro COM, Windows only): the
// certificates of an opened store, enumerated as ICertificate.
using System.Collections;
using System.Collections.Generic;

namespace CAPICOM
{
    public class Certificates : IEnumerable
    {
        private readonly List<ICertificate> _items;

        public Certificates(List<ICertificate> items)
        {
            _items = items;
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
