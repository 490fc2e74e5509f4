// Stand-in for FTDI's D2XX managed wrapper (FTD2XX_NET.dll): only the members CyriVel calls.
// The attached devices are the "description=host:port" pairs of the FTDI_DEVICES setting (';'-separated);
// a device is reached over TCP at its host:port (the bench stand-in, stubs/DeviceSim).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;

namespace FTD2XX_NET
{
    public class FTDI
    {
        public enum FT_STATUS { FT_OK, FT_DEVICE_NOT_FOUND, FT_DEVICE_NOT_OPENED, FT_IO_ERROR }

        public class FT_DEVICE_INFO_NODE
        {
            public string Description;
        }

        private readonly List<KeyValuePair<string, string>> devices = new List<KeyValuePair<string, string>>();
        private TcpClient client;
        private NetworkStream stream;
        private uint readTimeout = 2000;

        public FTDI()
        {
            string setting = Environment.GetEnvironmentVariable("FTDI_DEVICES") ?? "";
            foreach (string dev in setting.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = dev.LastIndexOf('=');
                if (eq > 0) devices.Add(new KeyValuePair<string, string>(dev.Substring(0, eq), dev.Substring(eq + 1)));
            }
        }

        public bool IsOpen { get { return client != null && client.Connected; } }

        public FT_STATUS GetNumberOfDevices(ref uint devcount)
        {
            devcount = (uint)devices.Count;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetDeviceList(FT_DEVICE_INFO_NODE[] devicelist)
        {
            for (int i = 0; i < devicelist.Length && i < devices.Count; i++)
                devicelist[i] = new FT_DEVICE_INFO_NODE { Description = devices[i].Key };
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS OpenByDescription(string description)
        {
            KeyValuePair<string, string> dev = devices.Find(d => d.Key == description);
            if (dev.Key == null) return FT_STATUS.FT_DEVICE_NOT_FOUND;
            string[] hp = dev.Value.Split(':');
            try
            {
                client = new TcpClient(hp[0], int.Parse(hp[1]));
                client.NoDelay = true;
                stream = client.GetStream();
                return FT_STATUS.FT_OK;
            }
            catch (Exception)
            {
                client = null;
                return FT_STATUS.FT_DEVICE_NOT_FOUND;
            }
        }

        public FT_STATUS Close()
        {
            if (client == null) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            client.Close();
            client = null;
            stream = null;
            return FT_STATUS.FT_OK;
        }

        /// <summary>
        /// These setters ignore their arguments and only report whether a connection is open; the
        /// real D2XX calls set the chip's baud rate, data format, flow control and DTR/RTS lines.
        /// </summary>
        public FT_STATUS SetBaudRate(uint BaudRate) { return Status(); }
        public FT_STATUS SetDataCharacteristics(byte DataBits, byte StopBits, byte Parity) { return Status(); }
        public FT_STATUS SetFlowControl(ushort FlowControl, byte Xon, byte Xoff) { return Status(); }
        public FT_STATUS SetDTR(bool Enable) { return Status(); }
        public FT_STATUS SetRTS(bool Enable) { return Status(); }

        /// <summary>
        /// Only the read timeout is kept here, and WriteTimeout is ignored, so a Write waits as
        /// long as the TCP stream does; in D2XX the write timeout also bounds a write.
        /// </summary>
        public FT_STATUS SetTimeouts(uint ReadTimeout, uint WriteTimeout)
        {
            readTimeout = ReadTimeout;
            return Status();
        }

        public FT_STATUS GetRxBytesAvailable(ref uint RxQueue)
        {
            if (!IsOpen) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            RxQueue = (uint)client.Available;
            return FT_STATUS.FT_OK;
        }

        /// <summary>
        /// purgemask 1 = RX (bytes waiting are dropped), 2 = TX (nothing is held back here)
        /// </summary>
        public FT_STATUS Purge(uint purgemask)
        {
            if (!IsOpen) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            if ((purgemask & 1) != 0)
                while (client.Available > 0) stream.ReadByte();
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS Write(byte[] dataBuffer, int numBytesToWrite, ref uint numBytesWritten)
        {
            numBytesWritten = 0;
            if (!IsOpen) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            try
            {
                stream.Write(dataBuffer, 0, numBytesToWrite);
            }
            catch (Exception)
            {
                return FT_STATUS.FT_IO_ERROR;
            }
            numBytesWritten = (uint)numBytesToWrite;
            return FT_STATUS.FT_OK;
        }

        /// <summary>
        /// reads up to numBytesToRead, waiting at most the read timeout for them
        /// </summary>
        public FT_STATUS Read(byte[] dataBuffer, uint numBytesToRead, ref uint numBytesRead)
        {
            numBytesRead = 0;
            if (!IsOpen) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                while (numBytesRead < numBytesToRead && sw.ElapsedMilliseconds < readTimeout)
                {
                    if (client.Available > 0)
                        numBytesRead += (uint)stream.Read(dataBuffer, (int)numBytesRead, (int)Math.Min(numBytesToRead - numBytesRead, (uint)client.Available));
                    else
                        Thread.Sleep(1);
                }
            }
            catch (Exception)
            {
                return FT_STATUS.FT_IO_ERROR;
            }
            return FT_STATUS.FT_OK;
        }

        private FT_STATUS Status()
        {
            return IsOpen ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_OPENED;
        }
    }
}
