/*
 * Wraps a size value as a single 32-bit unsigned integer field.
 */
namespace FFmpeg.AutoGen
{
    public struct size_t
    {
        public uint value;
    }
}
