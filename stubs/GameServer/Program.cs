// Stand-in for the game's server: listens on loopback at GAME_SERVER_PORT (9100 when it is not
// set) and prints each request that arrives, its command and its fields. It answers nothing.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using com.think.messages;

TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "9100"));
listener.Start();
Console.WriteLine("game server stand-in listening on " + listener.LocalEndpoint);
while (true)
{
    using (TcpClient client = listener.AcceptTcpClient())
    {
        Stream stream = client.GetStream();
        for (Request r = Request.Read(stream); r != null; r = Request.Read(stream))
        {
            Console.WriteLine("command " + r.Command + ": " + string.Join(", ", r.Message.GetType().GetProperties().Select(p => p.Name + "=" + p.GetValue(r.Message))));
        }
    }
}

// One request frame: length, command, protobuf message.
public class Request
{
    private static readonly Dictionary<int, Type> types = new Dictionary<int, Type>
    {
        { RequestFactory.GENERALS_OPERATION, typeof(GeneralsOperationRequest) },
        { RequestFactory.PLAYER_EMBATTLE, typeof(PlayerEmbattleRequest) },
    };

    public int Command;
    public object Message;

    // The next request on the stream; null at its end.
    public static Request Read(Stream stream)
    {
        byte[] length = new byte[4];
        if (stream.ReadAtLeast(length, 4, false) < 4)
        {
            return null;
        }
        byte[] frame = new byte[BinaryPrimitives.ReadInt32BigEndian(length)];
        stream.ReadExactly(frame);
        Request r = new Request { Command = BinaryPrimitives.ReadInt32BigEndian(frame) };
        r.Message = ProtoBuf.Serializer.NonGeneric.Deserialize(types[r.Command], new MemoryStream(frame, 4, frame.Length - 4));
        return r;
    }
}
