/*
 * Carries instrument traffic over a Bluetooth RFCOMM link. Open copies the connection settings and
 * pairs the device when it is not yet authenticated. It then tries to connect up to BTopenRetry
 * times, updating a status box as it goes. On success it takes the network stream that every read
 * and write method uses. Writes report 0 for success and 1 for failure. Reads either poll the
 * client's Available count or block on the stream with its 2000 ms timeouts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using InTheHand.Net;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;
using SelleLin;

namespace SelleLin
{
    public class Com_BT : ComV1
    {
        BluetoothClient BTclient; 
        Stream BTstream;

        public override int Open(ComConnectV1 connect)
        {
            // Settings are copied into the base Connect object before any earlier link is closed.
            Connect.Copy(connect);
            Close();
            BTclient = new BluetoothClient();
            BTclient.SetPin("1234");
            BTclient.LingerState = new LingerOption(false, 1);
            Guid serviceClass = BluetoothService.RFCommProtocol;
            BluetoothEndPoint ep = new BluetoothEndPoint(Connect.BTinfo.DeviceAddress, serviceClass);
            bool paired;
            // Pairing runs only for an unauthenticated device when BTpairX is not set. A refused
            // pairing ends Open with 1.
            if (!Connect.BTinfo.Authenticated && !connect.BTpairX)
            {
                Debug.WriteLine("starting pairing operation");
                MessageBox.Show("Alert:\n" + Connect.BTinfo.DeviceName + " requires pairing\rPress OK and respond to Windows pairing request");
                paired = BluetoothSecurity.PairRequest(connect.BTinfo.DeviceAddress, "1234");
                if (!paired) return 1;
            }
            // With BTopenRetry below 1 no attempt is made, and Open returns 1.
            for (int i = 1; i <= connect.BTopenRetry; i++)
            {
                // The status text is set through InvokeIfRequired so the combo box is updated on
                // its own thread. The null-conditional skips the update when no box is given.
                connect.Cmb?.InvokeIfRequired(new MethodInvoker(delegate
                {
                    if (i == 1) connect.Cmb.Text = connect.ShortName + "..opening port";
                    else connect.Cmb.Text = connect.ShortName + "..opening port (" + i.ToString() + ")";
                }));
                try
                {
                    BTclient.Connect(ep);
                }
                catch (Exception)
                {
                    if (BTclient.Connected) BTclient.Close();
                }
                if (BTclient != null)
                {
                    if (BTclient.Connected)
                    {
                        BTstream = BTclient.GetStream();
                        // These timeouts make a stalled ReadByte in ReadLn throw, and ReadLn turns
                        // that into null.
                        BTstream.ReadTimeout = 2000;
                        BTstream.WriteTimeout = 2000;
                        return 0;
                    }
                }
                Task.Delay(1500).Wait();
            }
            Close();
            return 1;
        }

        public override void Close()
        {
            if (BTclient == null && BTstream == null) return;
            if (BTstream != null)
            {
                BTstream.Close();
                BTstream.Dispose();
            }
            if (BTclient != null)
            {
                if (BTclient.Connected)
                    BTclient.Close();
                BTclient.Dispose();
            }
        }

        public override int BytesAtPort()
        {
            return BTclient.Available;
        }

        public override void ClearRx()
        {
            // Drains one byte at a time until Available reports nothing waiting.
            while (BTclient.Available > 0)
                BTstream.ReadByte();
        }

        public override bool IsOpen()
        {
            try { return BTclient.Connected; } catch (Exception) { return false; }
        }

        public override int Write(byte[] data)
        {
            if (!IsOpen()) return 1;
            try { BTstream.Write(data, 0, data.Length); } catch (Exception) { return 1; }
            return 0;
        }

        public override int WriteLn(string str)
        {
            return Write(str + "\n");
        }

        public override int Write(string str)
        {
            return Write(System.Text.Encoding.ASCII.GetBytes(str));
        }

        public override byte[] ReadByte(int count)
        {
            byte[] buf = new byte[count];
            // The array is shrunk to the number of bytes that one stream Read delivered.
            Array.Resize(ref buf, BTstream.Read(buf, 0, count));
            return buf;
        }

        public override bool Read(ref byte[] rdbuf, int timeout_ms)
        {
            int dataIdx = 0;
            Stopwatch sw = Stopwatch.StartNew();
            // Polls with 1 ms pauses and returns true only if the whole buffer filled before
            // timeout_ms. On a timeout, the bytes received so far sit at the start of rdbuf.
            while (sw.ElapsedMilliseconds < timeout_ms && dataIdx < rdbuf.Length)
            {
                if (BytesAtPort() > 0)
                    rdbuf[dataIdx++] = ReadByte();
                else
                    Task.Delay(1).Wait();
            }
            if (dataIdx == rdbuf.Length)
                return true;
            return false;
        }

        public override string ReadLn()
        {
            List<Byte> readbytes = new List<byte>();
            int readbyte;

            try
            {
                // Bytes up to the first LF are collected. The LF is dropped, but a preceding CR is
                // kept, which is why callers trim.
                readbyte = BTstream.ReadByte();
                while (readbyte != 10 && readbyte >= 0) //-1: the stream ended
                {
                    readbytes.Add((byte)readbyte);
                    readbyte = BTstream.ReadByte();
                }
            }
            catch
            {
                return null;
            }

            return System.Text.Encoding.ASCII.GetString(readbytes.ToArray());
        }

        public override string Read(int count)
        {
            byte[] buf = new byte[count];
            // A single stream Read may return fewer than count bytes, and only those are decoded,
            // using the system default encoding rather than ASCII.
            return System.Text.Encoding.Default.GetString(buf, 0, BTstream.Read(buf, 0, count));
        }

    }
}
