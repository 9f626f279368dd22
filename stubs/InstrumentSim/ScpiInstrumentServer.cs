// Stand-in for the instruments (ARB, signal generator, spectrum analyzer): a SCPI server on one TCP address that answers *IDN? and *TST?, keeps "HEADER value" settings, takes binary blocks and prints what it receives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace InstrumentSim
{
    public class ScpiInstrumentServer : IDisposable
    {
        private readonly TcpListener listener;
        private readonly string identity;
        private readonly string name;
        private readonly Dictionary<string, string> settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, byte[]> blocks = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Starts listening on address:port; *IDN? answers identity.</summary>
        public ScpiInstrumentServer(string address, int port, string identity)
        {
            this.identity = identity;
            name = address + ":" + port;
            listener = new TcpListener(IPAddress.Parse(address), port);
            listener.Start();
            Thread accept = new Thread(Accept);
            accept.IsBackground = true;
            accept.Start();
        }

        /// <summary>Usage: InstrumentSim.exe address port identity</summary>
        public static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: InstrumentSim.exe <address> <port> <identity>");
                return 2;
            }
            new ScpiInstrumentServer(args[0], int.Parse(args[1]), args[2]);
            Console.WriteLine(args[0] + ":" + args[1] + " listening as " + args[2]);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary>The value last set under a header (without the leading colon's case mattering), or null.</summary>
        internal string Setting(string header)
        {
            lock (settings)
            {
                string value;
                return settings.TryGetValue(Key(header), out value) ? value : null;
            }
        }

        /// <summary>The binary block last received under a header, or null.</summary>
        internal byte[] Block(string header)
        {
            lock (settings)
            {
                byte[] data;
                return blocks.TryGetValue(Key(header), out data) ? data : null;
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }

        private static string Key(string header)
        {
            return header.TrimStart(':');
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    Thread t = new Thread(() => Serve(client));
                    t.IsBackground = true;
                    t.Start();
                }
            }
            catch (SocketException)
            {
                // listener stopped
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                try
                {
                    while (true)
                    {
                        byte[] block;
                        string line = ReadMessage(stream, out block);
                        if (line == null)
                        {
                            return;
                        }
                        string answer = Handle(line, block);
                        if (answer != null)
                        {
                            byte[] reply = Encoding.ASCII.GetBytes(answer + "\n");
                            stream.Write(reply, 0, reply.Length);
                        }
                    }
                }
                catch (IOException)
                {
                    // client went away
                }
            }
        }

        /// <summary>Reads one newline-terminated message; a #-block in it (outside quotes) is taken whole and shown as "&lt;n bytes&gt;".</summary>
        private static string ReadMessage(Stream stream, out byte[] block)
        {
            block = null;
            StringBuilder text = new StringBuilder();
            bool quoted = false;
            while (true)
            {
                int b = stream.ReadByte();
                if (b < 0)
                {
                    return null;
                }
                if (b == '\n')
                {
                    return text.ToString().TrimEnd('\r');
                }
                if (b == '"')
                {
                    quoted = !quoted;
                }
                // Only double quotes are tracked, though IEEE 488.2 also allows strings in single
                // quotes. A #0 block is an indefinite-length block, which the standard ends at the
                // message's final newline; here it becomes an empty block, and its bytes are kept
                // as text.
                if (b == '#' && !quoted)
                {
                    int digits = stream.ReadByte() - '0';
                    int length = 0;
                    for (int i = 0; i < digits; i++)
                    {
                        length = length * 10 + (stream.ReadByte() - '0');
                    }
                    block = new byte[length];
                    for (int read = 0; read < length; )
                    {
                        int n = stream.Read(block, read, length - read);
                        if (n <= 0)
                        {
                            return null;
                        }
                        read += n;
                    }
                    text.Append("<" + length + " bytes>");
                    continue;
                }
                text.Append((char)b);
            }
        }

        private string Handle(string line, byte[] block)
        {
            Console.WriteLine(name + " < " + line);
            line = line.Trim();
            // The whole line is taken as one header and value, which differs from a SCPI
            // instrument in three ways. The stub does not split a line at semicolons. It does not
            // match the short and long forms of a header. It stores any header, where an
            // instrument would report an undefined one as an error.
            int space = line.IndexOf(' ');
            string header = space < 0 ? line : line.Substring(0, space);
            string value = space < 0 ? "" : line.Substring(space + 1).Trim();
            string answer = null;
            if (header.EndsWith("?"))
            {
                string key = Key(header.Substring(0, header.Length - 1));
                if (key.Equals("*IDN", StringComparison.OrdinalIgnoreCase))
                {
                    answer = identity;
                }
                else if (key.Equals("*TST", StringComparison.OrdinalIgnoreCase))
                {
                    // This passes without testing anything, where a real instrument runs its
                    // self-test before answering 0.
                    answer = "0";
                }
                else
                {
                    answer = Setting(key) ?? "";
                }
                Console.WriteLine(name + " > " + answer);
            }
            else
            {
                lock (settings)
                {
                    settings[Key(header)] = value;
                    if (block != null)
                    {
                        blocks[Key(header)] = block;
                    }
                }
            }
            return answer;
        }
    }
}
