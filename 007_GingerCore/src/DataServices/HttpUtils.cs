/*
 * Fetches web content with a new WebClient per call: DownloadFile saves an address to a local file
 * and GetLinkContent returns its body as text. Both catch every exception and hand back its
 * message instead of throwing.
 */
using System;
using System.Net;
using System.Text;

namespace DataServices
{
    public static class HttpUtils
    {
        public static bool DownloadFile(string adress, string fileName, out string error)
        {
            error = string.Empty;
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.DownloadFile(adress, fileName);
                }
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// The text the address answers with, in the encoding named; on failure, the error text.
        /// A proxy given as "host:port" is used for the request.
        /// </summary>
        public static string GetLinkContent(string adress, string encoding, string proxy)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    // An empty encoding name means UTF-8; an unknown name throws, and its message
                    // becomes the result.
                    client.Encoding = string.IsNullOrEmpty(encoding) ? Encoding.UTF8 : Encoding.GetEncoding(encoding);
                    if (!string.IsNullOrEmpty(proxy))
                    {
                        // Without a proxy argument the client keeps its default proxy setting.
                        client.Proxy = new WebProxy(proxy);
                    }
                    return client.DownloadString(adress);
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
