// Stand-in for Unity's DownloadHandlerBuffer: the bytes a reply brought, read as UTF-8 text.
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandlerBuffer
    {
        internal byte[] data = new byte[0];

        public string text
        {
            get { return Encoding.UTF8.GetString(data); }
        }
    }
}
