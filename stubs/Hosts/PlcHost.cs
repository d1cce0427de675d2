// Stand-in for the PLC devices behind the OPC server: holds the data blocks DB1 (commands from the WCS)
// and DB2 (device states and photo-eye bits), 1024 bytes each, on a TCP port of 127.0.0.1.
// One request per line, one reply line:
//   READ DB2 0 64          -> the 64 byte values, space-separated
//   WRITE DB1 10 1 2 3     -> OK   (bytes 0..255 from address 10 on)
//   anything wrong         -> ERR <text>
// A person sets a device state the same way: echo "WRITE DB2 20 2" | nc -q1 127.0.0.1 9101
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Hosts
{
    public static class PlcHost
    {
        private const int BlockSize = 1024;
        private static readonly byte[] DB1 = new byte[BlockSize];
        private static readonly byte[] DB2 = new byte[BlockSize];
        private static readonly object Sync = new object();

        public static void Start(int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("PLC: DB1/DB2 ({0} bytes each) on 127.0.0.1:{1}", BlockSize, port);
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        private static void Serve(TcpClient client)
        {
            string who = client.Client.RemoteEndPoint.ToString();
            Console.WriteLine("PLC: {0} connected", who);
            try
            {
                using (client)
                {
                    StreamReader reader = new StreamReader(client.GetStream(), Encoding.ASCII);
                    StreamWriter writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\n" };
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Trim().Length > 0)
                        {
                            writer.WriteLine(Handle(line, who));
                        }
                    }
                }
            }
            catch (Exception)
            {
                // connection reset: the client is gone
            }
        }

        private static string Handle(string line, string who)
        {
            string[] w = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length < 3)
            {
                return "ERR usage: READ DB1|DB2 <address> <count> | WRITE DB1|DB2 <address> <byte>...";
            }
            string command = w[0].ToUpperInvariant();
            string name = w[1].ToUpperInvariant();
            byte[] block = name == "DB1" ? DB1 : name == "DB2" ? DB2 : null;
            int address;
            if (block == null || !int.TryParse(w[2], out address) || address < 0)
            {
                return "ERR unknown block or bad address";
            }
            if (command == "READ" && w.Length == 4)
            {
                int count;
                if (!int.TryParse(w[3], out count) || count < 0 || address + count > BlockSize)
                {
                    return "ERR bad count (block has " + BlockSize + " bytes)";
                }
                StringBuilder reply = new StringBuilder();
                lock (Sync)
                {
                    for (int i = 0; i < count; i++)
                    {
                        reply.Append(i == 0 ? "" : " ").Append(block[address + i]);
                    }
                }
                return reply.ToString();
            }
            if (command == "WRITE" && w.Length > 3)
            {
                byte[] values = new byte[w.Length - 3];
                for (int i = 0; i < values.Length; i++)
                {
                    if (!byte.TryParse(w[3 + i], out values[i]))
                    {
                        return "ERR bad byte " + w[3 + i];
                    }
                }
                if (address + values.Length > BlockSize)
                {
                    return "ERR past the end (block has " + BlockSize + " bytes)";
                }
                lock (Sync)
                {
                    Array.Copy(values, 0, block, address, values.Length);
                }
                Console.WriteLine("PLC: {0} {1}[{2}] = {3}  ({4})", DateTime.Now.ToString("HH:mm:ss"), name, address, string.Join(" ", values), who);
                return "OK";
            }
            return "ERR usage: READ DB1|DB2 <address> <count> | WRITE DB1|DB2 <address> <byte>...";
        }
    }
}
