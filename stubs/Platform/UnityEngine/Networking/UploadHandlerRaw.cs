// Stand-in for Unity's UploadHandlerRaw: the bytes a request sends.
namespace UnityEngine.Networking
{
    public class UploadHandlerRaw
    {
        public readonly byte[] data;

        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }
}
