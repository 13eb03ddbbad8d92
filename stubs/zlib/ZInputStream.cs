// Stand-in for the zlib library's ZInputStream: reads a zlib stream inflated, handed on to
// System.IO.Compression.ZLibStream.
using System.IO;
using System.IO.Compression;

namespace zlib
{
    public class ZInputStream
    {
        readonly ZLibStream inflater;

        public ZInputStream(Stream input)
        {
            inflater = new ZLibStream(input, CompressionMode.Decompress, true);
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            return inflater.Read(buffer, offset, count);
        }
    }
}
