// Stand-in for 32feet.NET 3.x Bluetooth (InTheHand.Net.Personal.dll): only the members CyriVel calls.
// The devices in range are listed by the BT_DEVICES setting, "name=address=host:port=paired|unpaired" (';'-separated);
// pairing changes with BluetoothSecurity.PairRequest/RemoveDevice for the life of the program, and a connection
// to a device is made over TCP at its host:port (the bench stand-in, stubs/DeviceSim).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;

namespace InTheHand.Net
{
    public class BluetoothAddress
    {
        internal readonly string Address;
        internal BluetoothAddress(string address) { Address = address; }
        public override string ToString() { return Address; }
    }

    public class BluetoothEndPoint
    {
        internal readonly BluetoothAddress Address;
        /// <summary>
        /// The service Guid is ignored in this stub, and Connect reaches the device's host:port
        /// whatever service is named; in 32feet.NET the service selects the RFCOMM channel.
        /// </summary>
        public BluetoothEndPoint(BluetoothAddress address, Guid service) { Address = address; }
    }
}

namespace InTheHand.Net.Sockets
{
    public class BluetoothDeviceInfo
    {
        internal string HostPort;
        internal bool Paired;
        public string DeviceName { get; internal set; }
        public BluetoothAddress DeviceAddress { get; internal set; }
        public bool Authenticated { get { return Paired; } }

        private static List<BluetoothDeviceInfo> devices;
        private static string devicesSetting;

        /// <summary>
        /// the devices of the BT_DEVICES setting, read again when the setting changes
        /// </summary>
        internal static List<BluetoothDeviceInfo> Devices()
        {
            string setting = Environment.GetEnvironmentVariable("BT_DEVICES") ?? "";
            if (devices != null && setting == devicesSetting) return devices;
            devicesSetting = setting;
            devices = new List<BluetoothDeviceInfo>();
            foreach (string dev in setting.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] f = dev.Split('=');
                if (f.Length < 3) continue;
                devices.Add(new BluetoothDeviceInfo
                {
                    DeviceName = f[0],
                    DeviceAddress = new BluetoothAddress(f[1]),
                    HostPort = f[2],
                    Paired = f.Length > 3 && f[3] == "paired",
                });
            }
            return devices;
        }

        internal static BluetoothDeviceInfo Find(BluetoothAddress address)
        {
            return Devices().FirstOrDefault(d => d.DeviceAddress.Address == address.Address);
        }
    }

    public class BluetoothClient
    {
        private TcpClient client;

        public LingerOption LingerState { get; set; }

        public BluetoothClient()
        {
        }

        /// <summary>
        /// paired devices when authenticated or remembered, unpaired ones when unknown, every one in range when discoverableOnly
        /// </summary>
        public BluetoothDeviceInfo[] DiscoverDevices(int maxDevices, bool authenticated, bool remembered, bool unknown, bool discoverableOnly)
        {
            return BluetoothDeviceInfo.Devices()
                .Where(d => discoverableOnly || (d.Paired ? (authenticated || remembered) : unknown))
                .Take(maxDevices).ToArray();
        }

        /// <summary>
        /// SetPin does nothing in this stub; in 32feet.NET it sets the PIN used to authenticate
        /// when connecting.
        /// </summary>
        public void SetPin(string pin)
        {
        }

        public void Connect(BluetoothEndPoint remoteEP)
        {
            BluetoothDeviceInfo dev = BluetoothDeviceInfo.Find(remoteEP.Address);
            if (dev == null) throw new SocketException((int)SocketError.HostNotFound);
            string[] hp = dev.HostPort.Split(':');
            client = new TcpClient(hp[0], int.Parse(hp[1]));
            client.NoDelay = true;
        }

        public bool Connected { get { return client != null && client.Connected; } }

        public int Available { get { return client.Available; } }

        public NetworkStream GetStream() { return client.GetStream(); }

        public void Close()
        {
            if (client != null) client.Close();
        }

        public void Dispose()
        {
            Close();
            client = null;
        }
    }
}

namespace InTheHand.Net.Bluetooth
{
    public enum RadioMode { PowerOff, Connectable, Discoverable }

    /// <summary>
    /// PrimaryRadio is never null here, unlike 32feet.NET, which gives null when no supported radio
    /// is present. Setting Mode only stores the value and changes no radio.
    /// </summary>
    public class BluetoothRadio
    {
        public static BluetoothRadio PrimaryRadio { get; } = new BluetoothRadio();
        public RadioMode Mode { get; set; } = RadioMode.Connectable;
    }

    public static class BluetoothService
    {
        public static readonly Guid RFCommProtocol = new Guid("00000003-0000-1000-8000-00805f9b34fb");
    }

    public static class BluetoothSecurity
    {
        /// <summary>
        /// The pin is ignored here, and pairing succeeds for every listed device; a real pairing
        /// can fail, for example on a wrong PIN.
        /// </summary>
        public static bool PairRequest(BluetoothAddress device, string pin)
        {
            BluetoothDeviceInfo dev = BluetoothDeviceInfo.Find(device);
            if (dev == null) return false;
            dev.Paired = true;
            return true;
        }

        public static bool RemoveDevice(BluetoothAddress device)
        {
            BluetoothDeviceInfo dev = BluetoothDeviceInfo.Find(device);
            if (dev == null || !dev.Paired) return false;
            dev.Paired = false;
            return true;
        }
    }
}
