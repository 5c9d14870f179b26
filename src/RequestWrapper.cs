/*
 * Builds one frame: it reserves eight zero bytes, appends the protobuf message, then fills the
 * reserved bytes with the length and the command, both big-endian.
 */
using System;
using System.Buffers.Binary;
using System.IO;

namespace com.think.io
{
    /// <summary>
    /// 一个请求的一帧：长度(4字节，不含自身)，命令(4字节)，protobuf消息
    /// </summary>
    public class RequestWrapper
    {
        public byte[] Bytes { get; private set; }

        public RequestWrapper(int command, object message)
        {
            MemoryStream stream = new MemoryStream();
            stream.Write(new byte[8], 0, 8);
            ProtoBuf.Serializer.NonGeneric.Serialize(stream, message);
            Bytes = stream.ToArray();
            // The length leaves out its own four bytes: a 6-byte message gives 14 bytes in all and
            // a length of 10.
            BinaryPrimitives.WriteInt32BigEndian(Bytes, Bytes.Length - 4);
            BinaryPrimitives.WriteInt32BigEndian(Bytes.AsSpan(4), command);
        }
    }
}
