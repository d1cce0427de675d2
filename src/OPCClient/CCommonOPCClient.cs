using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using GARVOZA.WCS;

namespace GARVOZA.OPCClient
{
    /// <summary>
    /// The one connection to the PLC (App.config PlcAddress), shared by every caller under a lock:
    /// one request line, one reply line. A failed request drops the connection; the next one connects again.
    /// </summary>
    public static class CCommonOPCClient
    {
        private static readonly object Sync = new object();
        private static TcpClient client;
        private static StreamReader reader;
        private static StreamWriter writer;

        /// <summary>Failed connects and requests since the last reset (CStaticClass.ReConnect).</summary>
        public static int ConnectCount { get; set; }

        /// <summary>Sends one request; returns the reply, or null with the error text.</summary>
        internal static string Request(string line, out string error)
        {
            lock (Sync)
            {
                try
                {
                    if (client == null)
                    {
                        string[] address = AppSettings.GetValue("PlcAddress").Split(':');
                        client = new TcpClient();
                        client.ReceiveTimeout = 3000;
                        client.SendTimeout = 3000;
                        client.Connect(address[0], int.Parse(address[1]));
                        reader = new StreamReader(client.GetStream(), Encoding.ASCII);
                        writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\n" };
                    }
                    writer.WriteLine(line);
                    string reply = reader.ReadLine();
                    if (reply == null)
                    {
                        throw new IOException("PLC关闭了连接");
                    }
                    if (reply.StartsWith("ERR"))
                    {
                        error = "PLC拒绝" + line.Split(' ')[0] + "：" + reply.Substring(3).Trim();
                        return null;
                    }
                    error = "";
                    return reply;
                }
                catch (Exception ex)
                {
                    if (client != null)
                    {
                        client.Close();
                    }
                    client = null;
                    ConnectCount++;
                    error = "PLC通讯失败(" + AppSettings.GetValue("PlcAddress") + ")：" + ex.Message;
                    return null;
                }
            }
        }
    }
}
