// Stand-in for the cable (serial line, USB-serial or Bluetooth link) between the PC and one bench device: a TCP
// listener on 127.0.0.1. One client at a time: a new connection replaces the previous one (the host closes and
// reopens its port, e.g. after a bit-rate change), and each connection is served on its own thread.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DeviceSim
{
    public sealed class Listener
    {
        private readonly SimDevice device;
        private readonly TcpListener listener;
        private readonly object gate = new object();
        private Connection current;
        private volatile bool stopped;

        public int Port { get; }

        /// <summary>the device served on this port</summary>
        public SimDevice Device { get { return device; } }

        public Listener(SimDevice device, int port)
        {
            this.device = device;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true, Name = "accept " + Port }.Start();
        }

        public void Stop()
        {
            stopped = true;
            try { listener.Stop(); } catch (Exception) { }
            lock (gate) current?.Close();
        }

        private void AcceptLoop()
        {
            while (!stopped)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception)
                {
                    if (stopped) return;
                    Thread.Sleep(10);
                    continue;
                }
                Connection conn = new Connection(client);
                lock (gate)
                {
                    // A serial port on Windows refuses a second open while the first is held, but
                    // here the newer client takes over and the older connection is closed.
                    current?.Close();
                    current = conn;
                }
                new Thread(() => Serve(conn)) { IsBackground = true, Name = "serve " + Port }.Start();
            }
        }

        private void Serve(Connection conn)
        {
            try { device.Serve(conn); }
            catch (Exception e) { Console.Error.WriteLine("DeviceSim port " + Port + ": " + e.Message); }
            finally { conn.Close(); }
        }
    }

    /// <summary>one client connection: buffered byte reads, and whole writes under WriteLock</summary>
    public sealed class Connection
    {
        private readonly TcpClient client;
        private readonly NetworkStream stream;
        private readonly byte[] buf = new byte[4096];
        private int pos, len;
        private volatile bool closed;

        /// <summary>held by every write; hold it around a state change that must not interleave with a write</summary>
        public readonly object WriteLock = new object();

        public Connection(TcpClient client)
        {
            this.client = client;
            client.NoDelay = true;
            stream = client.GetStream();
            Port = ((IPEndPoint)client.Client.LocalEndPoint).Port;
        }

        public bool IsOpen { get { return !closed; } }

        /// <summary>the device's port (the listener's), for messages</summary>
        public int Port { get; }

        /// <summary>next byte from the client, -1 when the connection is closed</summary>
        public int ReadByte()
        {
            if (pos < len) return buf[pos++];
            if (closed) return -1;
            try { len = stream.Read(buf, 0, buf.Length); }
            catch (Exception) { len = 0; }
            pos = 0;
            if (len <= 0)
            {
                Close();
                return -1;
            }
            return buf[pos++];
        }

        public void Write(byte[] data)
        {
            lock (WriteLock)
            {
                if (closed) return;
                try { stream.Write(data, 0, data.Length); }
                catch (Exception) { Close(); }
            }
        }

        /// <summary>text as it is, no line end (the text menu's and the bootloaders' prompts)</summary>
        public void Write(string text)
        {
            Write(Encoding.ASCII.GetBytes(text));
        }

        /// <summary>a text line, terminated by '\n' (what ComV1.ReadLn reads up to)</summary>
        public void WriteLine(string line)
        {
            Write(Encoding.ASCII.GetBytes(line + "\n"));
        }

        public void Close()
        {
            closed = true;
            try { client.Close(); } catch (Exception) { }
        }
    }
}
