// Stand-in for UnityEngine.TextAsset (Unity engine): a text file of the Resources folder.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset() : this(new byte[0])
        {
        }

        internal TextAsset(byte[] bytes)
        {
            data = bytes;
        }

        // UTF-8, without a byte order mark.
        public string text
        {
            get
            {
                int start = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, start, data.Length - start);
            }
        }

        public override string ToString()
        {
            return text;
        }
    }
}
