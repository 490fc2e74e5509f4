// Stand-in for the DMS sensor's firmware paths: the text menu of its normal firmware and its bootloaders, as the host's
// firmware update (src/clsFWupdate.cs: FWupdateC.FirmwareUpdate, DMSbootLoaderStart,
// FirmwareConfigUpdate) and clsDMSv2.DMSping speak to them. Every byte from the host passes the text menu first, in
// CLI and in packet mode; what is not the menu's goes on to the protocol session (DmsCli.cs, DmsPacket.cs).
//
// Text menu (normal firmware). "At a line start" = at the start of the connection, after '\n', '\r', a packet byte
// (0x80..0xFF) or a menu command. The bytes 0x7F and 0x00 (the ping's wake-up bytes 7f 7f 7f 00 00 0a 0a 0a 7f 7f)
// change nothing for the menu, and the CLI never sees them (the packet protocol ignores them anyway). No line ends are
// needed or sent:
//   /1        at a line start (every hw): the ping, answered "1:" at once. No CLI command starts with "/1".
//   /b        at a line start (hw=v2): arms the bootloader: the normal firmware disables itself (the protocol gets no
//             more bytes) and waits for "~"; the ping still answers. The host skips it on non-serial ports.
//   ~         right after a ping (hw=v2), armed or not: the DMSv2 bootloader starts, announcing "sc"
//   /reboot   a text line (hw=v3 or dx; a normal CLI line, or text between packets): the DMSv3 bootloader starts,
//             announcing "u", or the D_X one, announcing "d"
//   /Pbtbrst  a text line (option bt): the Bluetooth module's bootloader starts, announcing "b" ("\n\n/Pbtbrst\n")
//   Inside a packet SetConfig/SetCal text block the menu watches nothing (its lines are values).
//
// Bootloaders: the announcement, then the host's answer byte:
//   "s" then "c"   DMSv2. "s" = ready to program: answer 'Y'; "c" = or the serial-config menu: answer 'c'. Both host
//                  flows send the same "/1" then "~": FirmwareUpdate waits for the "s" and writes 'Y' (the "c" is
//                  read past while it waits for the first "p"), FirmwareConfigUpdate waits for the "c" and writes 'c'.
//   "u" -> 'U' (DMSv3), "d" -> 'D' (D_X), "b" -> 'B' (Bluetooth module, 512-byte pages; the others 256)
// Programming: the bootloader sends 'p'; the host writes the page number (2 bytes, big-endian) and the page; the
//   bootloader writes it into a 64 KiB image (0xFF where not written; pages past its end are dropped), echoes the
//   page bytes and waits for '+', then sends the next 'p'. After its last '+' the host writes AA AA instead of a page
//   number (without waiting for that 'p'): the image is complete. The bootloader reports it on stderr,
//   "DeviceSim dms <port>: firmware image received (<bootloader>), <n> pages of <size> bytes, crc32 <8 hex>",
//   keeps it (DmsSensor.Firmware) and restarts the normal firmware (CLI or packet as before, same configuration).
// Serial-config menu (DMSv2 bootloader, after 'c'): it sends "Entering configuration mode(model+serial)\r\n"; then it
//   answers every text line the host writes ('\n' ends a line, '\r' is ignored):
//     <m><n>   m = d|r, n = 1..32767: the new model and serial, echoed "<m>:<n padded to 5>:"
//              e.g. "r1234" -> "r: 1234:"
//     s        "save:": the sensor keeps the model and serial (a model change makes it that model: its optics and its
//              default cal tables; its protocols report it), reports it on stderr, and the normal firmware restarts
//     other    (e.g. the host's " ") the prompt "config:<m>:<n padded to 5>:"   e.g. "config:d: 1001:"
// The host's ReadLn after "Entering configuration mode(model+" reads "serial)" (no "multi": not the old style with the
// single/dual channel field); its ReadLn(':') calls then read "config", "d" and " 1001" (int.TryParse skips the blank).
// A bootloader gives up when the host is silent for 20 s: the normal firmware restarts, and the byte that arrives then
// goes to it.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Text;

namespace DeviceSim
{
    /// <summary>a protocol session of the normal firmware (CLI or packet), fed byte by byte by the text menu</summary>
    internal interface IDmsProtocol
    {
        /// <summary>one byte from the host</summary>
        void Feed(byte b);

        /// <summary>in the middle of something whose bytes are not for the text menu</summary>
        bool Busy { get; }

        /// <summary>stop streaming: the connection ended or the firmware stopped</summary>
        void Halt();
    }

    /// <summary>the firmware's text menu in front of the protocol session of one connection (see the file's top)</summary>
    internal sealed class DmsTextMenu
    {
        private readonly DmsSensor dev;
        private readonly Connection conn;
        private IDmsProtocol session;
        private int sessionStart;       // the firmware start (DmsSensor.FirmwareStarts) the session belongs to
        private bool lineStart;         // at a line start: "/1" and "/b" count here
        private bool slash;             // a '/' at a line start, held until the next byte says whose it is
        private bool pinged;            // the last thing was a ping: a '~' now starts the DMSv2 bootloader
        private readonly StringBuilder line = new StringBuilder();   // text since the last line end or binary byte

        public DmsTextMenu(DmsSensor dev, Connection conn)
        {
            this.dev = dev;
            this.conn = conn;
        }

        public void Run()
        {
            NewSession();
            int b;
            while ((b = conn.ReadByte()) >= 0)
            {
                try { Take((byte)b); }
                catch (Exception e) { Console.Error.WriteLine("DeviceSim dms " + conn.Port + " (text menu): " + e.Message); }
            }
            session.Halt();
        }

        private void NewSession()
        {
            session?.Halt();
            lock (dev.BootGate) sessionStart = dev.FirmwareStarts;
            session = dev.NewSession(conn);
            lineStart = true;
            slash = pinged = false;
            line.Clear();
        }

        private void Take(byte b)
        {
            DmsBootloader boot;
            bool armed, restarted;
            lock (dev.BootGate)
            {
                if (dev.Boot != null && dev.Boot.Expired)
                {
                    Console.Error.WriteLine("DeviceSim dms " + conn.Port + ": bootloader " + dev.Boot.Name + " timed out, firmware restarts");
                    dev.Boot = null;
                    dev.FirmwareStarts++;
                }
                boot = dev.Boot;
                armed = dev.BootArmed;
                restarted = sessionStart != dev.FirmwareStarts;
            }
            if (boot != null)
            {
                if (boot.Take(b, conn))
                    lock (dev.BootGate)
                    {
                        dev.Boot = null;
                        dev.FirmwareStarts++;
                    }
                return;
            }
            if (restarted) NewSession();

            if (!armed && session.Busy)
            {
                session.Feed(b);
                line.Clear();
                lineStart = b == '\n';
                return;
            }
            if (slash)
            {
                slash = false;
                if (b == '1')
                {
                    conn.Write("1:");
                    MenuCommandDone();
                    pinged = true;
                    return;
                }
                if (b == 'b' && dev.Hw == "v2")
                {
                    session.Halt();
                    lock (dev.BootGate) dev.BootArmed = true;
                    MenuCommandDone();
                    return;
                }
                Pass((byte)'/', armed);
            }
            if (b == '/' && lineStart)
            {
                slash = true;
                return;
            }
            if (b == '~' && pinged && dev.Hw == "v2")
            {
                StartBootloader('s');
                return;
            }
            Pass(b, armed);
        }

        private void MenuCommandDone()
        {
            lineStart = true;
            pinged = false;
            line.Clear();
        }

        /// <summary>a byte that is not the menu's: to the protocol (unless /b disabled it), and the line watch</summary>
        private void Pass(byte b, bool armed)
        {
            if (b == 0 || b == 0x7f)
            {
                if (!armed && dev.PacketMode) session.Feed(b);   // the CLI never sees the wake-up bytes
                return;
            }
            pinged = false;
            if (!armed) session.Feed(b);
            if (b == '\n' || b == '\r')
            {
                string l = line.ToString().Trim();
                line.Clear();
                lineStart = true;
                if (l == "/reboot" && dev.Hw == "v3") StartBootloader('u');
                else if (l == "/reboot" && dev.Hw == "dx") StartBootloader('d');
                else if (l == "/Pbtbrst" && dev.Module) StartBootloader('b');
                return;
            }
            if (b >= 0x20 && b < 0x7f)
            {
                lineStart = false;
                if (line.Length < 64) line.Append((char)b);
            }
            else
            {
                lineStart = b >= 0x80;   // a packet byte ends any text: a line starts after it
                line.Clear();
            }
        }

        private void StartBootloader(char kind)
        {
            session.Halt();
            DmsBootloader boot = new DmsBootloader(dev, kind);
            lock (dev.BootGate)
            {
                dev.BootArmed = false;
                dev.Boot = boot;
            }
            MenuCommandDone();
            boot.Announce(conn);
        }
    }

    /// <summary>one run of a bootloader, from its announcement to the restart of the normal firmware (see the file's top)</summary>
    internal sealed class DmsBootloader
    {
        public const int ImageSize = 65536;
        public const int TimeoutMs = 20000;

        private enum Stage { Announced, PageNumber, PageData, PageEcho, Config }

        private readonly DmsSensor dev;
        private readonly char kind;        // its announcement: 's' (DMSv2), 'u' (DMSv3), 'd' (D_X), 'b' (Bluetooth module)
        private readonly char go;          // the host's answer that starts programming
        private readonly int pageSize;
        private readonly Stopwatch idle = Stopwatch.StartNew();
        private Stage stage = Stage.Announced;

        private byte[] image;
        private bool[] written;
        private int pages;
        private readonly byte[] number = new byte[2];
        private byte[] page;
        private int count;

        private readonly StringBuilder line = new StringBuilder();   // serial-config menu
        private string model;
        private int serial;

        public DmsBootloader(DmsSensor dev, char kind)
        {
            this.dev = dev;
            this.kind = kind;
            go = kind == 's' ? 'Y' : char.ToUpperInvariant(kind);
            pageSize = kind == 'b' ? 512 : 256;
        }

        /// <summary>for messages: which bootloader</summary>
        public string Name
        {
            get
            {
                switch (kind)
                {
                    case 's': return "DMSv2 s";
                    case 'u': return "DMSv3 u";
                    case 'd': return "D_X d";
                    default: return "Bluetooth module b";
                }
            }
        }

        /// <summary>the host has been silent too long: the bootloader gave up</summary>
        public bool Expired { get { return idle.ElapsedMilliseconds > TimeoutMs; } }

        public void Announce(Connection conn)
        {
            idle.Restart();
            conn.Write(kind == 's' ? "sc" : kind.ToString());
        }

        /// <summary>one byte from the host; true when the bootloader is done and the normal firmware restarts</summary>
        public bool Take(byte b, Connection conn)
        {
            idle.Restart();
            switch (stage)
            {
                case Stage.Announced:
                    if (b == go)
                    {
                        image = new byte[ImageSize];
                        for (int i = 0; i < image.Length; i++) image[i] = 0xFF;
                        written = new bool[ImageSize / pageSize];
                        page = new byte[pageSize];
                        NextPage(conn);
                    }
                    else if (b == 'c' && kind == 's')
                    {
                        model = dev.Model;
                        serial = dev.Serial;
                        stage = Stage.Config;
                        conn.Write("Entering configuration mode(model+serial)\r\n");
                    }
                    return false;   // anything else: still waiting for the answer
                case Stage.PageNumber:
                    number[count++] = b;
                    if (count < 2) return false;
                    count = 0;
                    if (number[0] == 0xAA && number[1] == 0xAA)
                    {
                        dev.FirmwareReceived(image, pages, pageSize, Name, conn.Port);
                        return true;
                    }
                    stage = Stage.PageData;
                    return false;
                case Stage.PageData:
                    page[count++] = b;
                    if (count < pageSize) return false;
                    count = 0;
                    int n = (number[0] << 8) | number[1];
                    if (n < written.Length)
                    {
                        Array.Copy(page, 0, image, n * pageSize, pageSize);
                        if (!written[n]) pages++;
                        written[n] = true;
                    }
                    conn.Write((byte[])page.Clone());
                    stage = Stage.PageEcho;
                    return false;
                case Stage.PageEcho:
                    if (b == '+') NextPage(conn);
                    return false;   // anything else: the host gave up on this page, waiting on
                case Stage.Config:
                    if (b == '\r') return false;
                    if (b != '\n')
                    {
                        if (line.Length < 64) line.Append((char)b);
                        return false;
                    }
                    string l = line.ToString().Trim();
                    line.Clear();
                    return ConfigLine(l, conn);
                default:
                    return false;
            }
        }

        private void NextPage(Connection conn)
        {
            stage = Stage.PageNumber;
            count = 0;
            conn.Write("p");
        }

        /// <summary>one line to the serial-config menu; true after "s" (saved, the firmware restarts)</summary>
        private bool ConfigLine(string l, Connection conn)
        {
            if (l == "s")
            {
                conn.Write("save:");
                dev.SaveIdentity(model, serial, conn.Port);
                return true;
            }
            if (l.Length >= 2 && (l[0] == 'd' || l[0] == 'r')
                && int.TryParse(l.Substring(1), NumberStyles.None, CultureInfo.InvariantCulture, out int n) && n >= 1 && n <= 0x7fff)
            {
                model = l.Substring(0, 1);
                serial = n;
                conn.Write(model + ":" + Padded(serial) + ":");
                return false;
            }
            conn.Write("config:" + model + ":" + Padded(serial) + ":");
            return false;
        }

        /// <summary>as the host writes it: serial.ToString().PadLeft(5)</summary>
        private static string Padded(int n) { return n.ToString(CultureInfo.InvariantCulture).PadLeft(5); }
    }
}
