// Stand-in for the Windows BLE stack: the Windows.Storage.Streams buffer, writer and reader that carry GATT values.
namespace Windows.Storage.Streams
{
    /// <summary>
    /// Empty here, unlike Windows' IBuffer, which has Capacity and Length; DataReader and
    /// WriteValueAsync accept only a ByteBuffer.
    /// </summary>
    public interface IBuffer
    {
    }

    internal class ByteBuffer : IBuffer
    {
        internal readonly byte[] m_data;
        internal ByteBuffer(byte[] _data) { m_data = _data ?? new byte[0]; }
    }

    public class DataWriter
    {
        private readonly System.IO.MemoryStream m_stream = new System.IO.MemoryStream();

        public void WriteBytes(byte[] value) { m_stream.Write(value, 0, value.Length); }

        public IBuffer DetachBuffer()
        {
            IBuffer _buf = new ByteBuffer(m_stream.ToArray());
            m_stream.SetLength(0);
            return _buf;
        }
    }

    public class DataReader
    {
        private readonly byte[] m_data;
        private int m_pos;
        private DataReader(byte[] _data) { m_data = _data; }

        public static DataReader FromBuffer(IBuffer buffer) => new DataReader(((ByteBuffer)buffer).m_data);

        public uint UnconsumedBufferLength => (uint)(m_data.Length - m_pos);

        public void ReadBytes(byte[] value)
        {
            System.Array.Copy(m_data, m_pos, value, 0, value.Length);
            m_pos += value.Length;
        }
    }
}
