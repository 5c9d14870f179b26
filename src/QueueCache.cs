/*
 * Sends request frames to the game server over a new TCP connection on each call. It first queues
 * the new frame, then writes the whole queue in order. A frame leaves the queue only after its
 * write returns, so after any failure that frame and those behind it wait for the next call.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;

namespace com.think.io
{
    /// <summary>
    /// 请求队列：发不出去的请求留在队列里，下次一起发
    /// </summary>
    public class QueueCache
    {
        public static readonly QueueCache instance = new QueueCache();

        private Queue<RequestWrapper> queue = new Queue<RequestWrapper>();

        public void sendRequest(RequestWrapper rw)
        {
            queue.Enqueue(rw);
            try
            {
                //游戏服务器的地址：GAME_SERVER_HOST和GAME_SERVER_PORT，默认本机9100
                string host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? "localhost";
                // A GAME_SERVER_PORT value that is not a number throws here and is caught below
                // like a failed send.
                int port = int.Parse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "9100");
                using (TcpClient client = new TcpClient(host, port))
                {
                    NetworkStream stream = client.GetStream();
                    while (queue.Count > 0)
                    {
                        stream.Write(queue.Peek().Bytes);
                        queue.Dequeue();
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log("send request error " + e.Message);
            }
        }
    }
}
