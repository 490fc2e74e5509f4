// Stand-in for NI-VISA's legacy .NET API (NationalInstruments.VisaNS.dll): only the members CyriVel calls.
// The instruments are the "resource=host:port" pairs of the VISA_RESOURCES setting (';'-separated); a session
// talks to its instrument over TCP at host:port (the bench stand-in, stubs/DeviceSim). Each Write is one message,
// ended with '\n' as a USBTMC message end; ReadString reads one message, up to its '\n'.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace NationalInstruments.VisaNS
{
    public class ResourceManager
    {
        private readonly Dictionary<string, string> resources = new Dictionary<string, string>();

        private ResourceManager()
        {
            string setting = Environment.GetEnvironmentVariable("VISA_RESOURCES") ?? "";
            foreach (string res in setting.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = res.LastIndexOf('=');
                if (eq > 0) resources[res.Substring(0, eq)] = res.Substring(eq + 1);
            }
        }

        public static ResourceManager GetLocalManager()
        {
            return new ResourceManager();
        }

        /// <summary>
        /// resources matching a VISA expression: '?' any one character, '*' any number of the one before
        /// </summary>
        public string[] FindResources(string expression)
        {
            string pattern = "^" + Regex.Escape(expression).Replace("\\?", ".").Replace("\\*", "*") + "$";
            return resources.Keys.Where(r => Regex.IsMatch(r, pattern, RegexOptions.IgnoreCase)).ToArray();
        }

        public Session Open(string resourceName)
        {
            string hostPort;
            if (!resources.TryGetValue(resourceName, out hostPort))
                throw new ArgumentException("VISA resource not found: " + resourceName);
            string[] hp = hostPort.Split(':');
            return new MessageBasedSession(new TcpClient(hp[0], int.Parse(hp[1])));
        }
    }

    public class Session : IDisposable
    {
        protected TcpClient client;
        protected NetworkStream stream;

        internal Session(TcpClient tcp)
        {
            client = tcp;
            client.NoDelay = true;
            stream = client.GetStream();
            Timeout = 2000;
        }

        /// <summary>
        /// I/O timeout in ms; a read that runs past it throws IOException
        /// </summary>
        public int Timeout
        {
            get { return stream.ReadTimeout; }
            set { stream.ReadTimeout = value; stream.WriteTimeout = value; }
        }

        public void Dispose()
        {
            client.Close();
        }
    }

    public class MessageBasedSession : Session
    {
        internal MessageBasedSession(TcpClient tcp) : base(tcp)
        {
        }

        public void Write(string data)
        {
            if (!data.EndsWith("\n")) data += "\n";
            Write(Encoding.ASCII.GetBytes(data));
        }

        public void Write(byte[] data)
        {
            stream.Write(data, 0, data.Length);
        }

        public string ReadString()
        {
            StringBuilder sb = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
                sb.Append((char)b);
            if (b < 0) throw new IOException("VISA session closed");
            return sb.ToString();
        }

        public byte[] ReadByteArray(int countToRead)
        {
            byte[] buf = new byte[countToRead];
            int n = 0;
            while (n < countToRead)
            {
                int r = stream.Read(buf, n, countToRead - n);
                if (r <= 0) throw new IOException("VISA session closed");
                n += r;
            }
            return buf;
        }
    }
}
