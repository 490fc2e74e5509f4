/*
 * Turns Intel HEX text into a 64 KiB memory image cut into fixed-size pages, then streams those
 * pages to a sensor over a serial link. HexToImage parses and checks each record, fills memimage,
 * and rebuilds pagedatalist, which FirmwareUpdate later walks in order. ReadHexFile must run
 * before the transfer loop because it fills pagedatalist for the chosen hardware type's page size.
 * FirmwareUpdate first gets the sensor into its loader through DMSbootLoaderStart and then runs a
 * per-page handshake. FirmwareConfigUpdate is a separate step that drives the sensor's text
 * configuration menu to confirm its model flag and serial number.
 */
using System;
using System.Windows.Forms;
using System.Threading.Tasks;
using SelleLin;
using System.Collections.Generic;
using System.Linq;
using static SelleLin.clsDMSv2;
using System.Text;

namespace CyriVel {
    public class FWupdateC {

        /// <summary>
        /// Records from the most recent parse. The list is cleared at the start of each HexToImage
        /// call, so after a checksum failure it holds only the lines read before the bad one.
        /// </summary>
        public List<HexLine> hexlinelist = new List<HexLine>();
        /// <summary>
        /// Covers the whole 16-bit address range that a record's two address bytes can reach
        /// (0x0000 to 0xFFFF).
        /// </summary>
        public byte[] memimage = new byte[65536];

        /// <summary>
        /// Pages in ascending order starting at page 0; FirmwareUpdate sends them exactly in list
        /// order.
        /// </summary>
        public List<PageData> pagedatalist = new List<PageData>();
        /// <summary>
        /// One page of the image: its index and a copy of pageSize bytes taken from memimage.
        /// </summary>
        public class PageData {
            public ushort page;
            public byte[] data;
        }

        public FWupdateC() {

        }

        /// <summary>
        /// Returns the number of pages built, or 0 on a checksum error. On that error memimage and
        /// pagedatalist still hold whatever the previous successful call left in them.
        /// </summary>
        public int HexToImage(string hexData, int pageSize) {


            string[] splitLines = hexData.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
            hexlinelist.Clear();
            foreach (string line in splitLines) {

                HexLine hexLine = new HexLine();
                // Drops the first character of the line, the record mark, whatever it is; the rest
                // is read as pairs of hex digits.
                hexLine.strline = line.Substring(1).Trim();
                // Integer division means an odd trailing digit is ignored.
                hexLine.intvals = new byte[hexLine.strline.Length / 2];
                for (int i = 0; i < hexLine.strline.Length / 2; i++) {

                    string byteHex = hexLine.strline.Substring(i * 2, 2);
                    hexLine.intvals[i] = Convert.ToByte(byteHex, 16);

                }

                // The last byte is the checksum stored in the file; chksumPC holds the value
                // computed from the other bytes.
                hexLine.chksum = hexLine.intvals.Last();

                int accum = 0;
                for (int i = 0; i < hexLine.intvals.Count() - 1; i++) {
                    accum += hexLine.intvals[i];
                }
                // Two's complement of the low byte of the sum. For bytes 0x10,0x00,0x00,0x00 the
                // sum is 0x10, ~0x10 & 0xFF = 0xEF, and adding 1 gives 0xF0.
                accum = ~accum;
                accum = accum & 0xFF;
                accum = (accum + 1) & 0xFF;
                hexLine.chksumPC = (byte)accum;

                // Record layout: byte 0 is the data count, bytes 1 and 2 are a big-endian address,
                // byte 3 is the record type, and data starts at byte 4.
                hexLine.count = hexLine.intvals[0];
                hexLine.addr = (ushort)((hexLine.intvals[1] * 256) + hexLine.intvals[2]);
                hexLine.rectype = hexLine.intvals[3];
                hexLine.data = new byte[hexLine.count];

                for (int i = 0; i < hexLine.count; i++) {
                    hexLine.data[i] = hexLine.intvals[i + 4];
                }

                if (hexLine.chksum != hexLine.chksumPC) {
                    MessageBox.Show("Checksum error");
                    return 0;
                }

                hexlinelist.Add(hexLine);
            }

            // Any address not written by a data record reads as 0xFF in the image and in the
            // pages.
            for (int i = 0; i < memimage.Count(); i++) memimage[i] = 0xFF;

            foreach (HexLine h in hexlinelist) {
                // Only type 0x00 (data) records are placed in the image; every other record type
                // is skipped.
                if (h.rectype != 0x00) {

                }
                else {
                    for (int i = 0; i < h.data.Count(); i++) {
                        memimage[h.addr + i] = h.data[i];
                    }
                }
            }

            pagedatalist.Clear();
            // The image is cut into 65536 / pageSize pages, so 256 pages for a page size of 256
            // and 128 pages for 512.
            for (int i = 0; i * pageSize < memimage.Count(); i++) {
                PageData pd = new PageData();
                pd.data = new byte[pageSize];
                Array.Copy(memimage, i * pageSize, pd.data, 0, pageSize);
                pd.page = (ushort)i;
                pagedatalist.Add(pd);
            }

            return pagedatalist.Count();
        }

        /// <summary>
        /// Content from fileOverride takes precedence over reading fileName. The method returns 0
        /// for an unknown hardware type or when neither source yields non-blank text. Otherwise it
        /// returns the page count from HexToImage.
        /// </summary>
        public int ReadHexFile(E_DMS_HWtype DMStype, string fileName, string fileOverride) {

            if (DMStype == E_DMS_HWtype.unknown) {
                MessageBox.Show("enum type not found--ReadHexFile");
                return 0;
            }

            string buf = "";

            int pageSize = 256;
            // BTmod uses 512-byte pages; every other known type uses 256.
            if (DMStype == E_DMS_HWtype.BTmod) pageSize = 512;

            if (fileOverride.Trim() != "") {
                buf = fileOverride;
            }
            else {
                if (fileName.Trim() != "") {
                    System.IO.StreamReader sr = new System.IO.StreamReader(fileName);
                    buf = sr.ReadToEnd().Trim();
                    sr.Close();
                    sr.Dispose();
                }
            }
            if (buf.Trim() == "") return 0; //no file or an empty one: no image
            return HexToImage(buf, pageSize);
        }

        /// <summary>
        /// Sends the command that makes each hardware type restart into its loader. Only DMSv2
        /// needs the rate search and the "~" trigger.
        /// </summary>
        public void DMSbootLoaderStart(E_DMS_HWtype dms, ComV1 com) {
            // Clearing receive data first keeps stale bytes from satisfying the pings below.
            com.ClearRx();

            switch (dms) {
                case E_DMS_HWtype.DMSv2:
                    //"/b" firmware update cmd disables normal firmware and waits for "~" on RX
                    // first lets see if the firmware is already in programming mode

                    bool result = true;

                    // The do/while(false) block lets the first successful ping break out. The
                    // rates are tried in order 19200, 9600, 115200, and "/b" is sent only if one
                    // of them answered.
                    if (com.Connect.comType == ComV1.eComTypes.RS232) {
                        do {
                            com.Open(19200);
                            if (DMSping(dms, com)) break;
                            com.Open(9600);
                            if (DMSping(dms, com)) break;
                            com.Open(115200);
                            if (DMSping(dms, com)) break;
                            result = false;
                        }
                        while (false);
                        if (result)
                            com.Write("/b");
                    }
                    // The delay comes before reopening so the loader has started but has not yet
                    // gone idle.
                    Task.Delay(100).Wait(); //allow bootloader software to start *but not idle*

                    // Whether the sensor answers at this point decides between sending "~" and a
                    // hard reset.
                    com.Open(0);

                    if (clsDMSv2.DMSping(dms, com))
                        com.Write("~"); //only triggers when firmware is idle
                    else
                        clsDMSv2.DMShardReset(dms, com);
                    break;
                case E_DMS_HWtype.DMSv3:
                    com.WriteLn("/reboot");
                    break;
                case E_DMS_HWtype.BTmod:
                    com.WriteLn("\n\n/Pbtbrst");
                    break;
                case E_DMS_HWtype.D_X:
                    com.WriteLn("/reboot");
                    break;
                case E_DMS_HWtype.unknown:
                    MessageBox.Show("unknown DMS type at bootloader start");
                    break;
                default:
                    break;

            }

        }

        /// <summary>
        /// Returns true only when every page was echoed back correctly. Each failure path closes
        /// the port before returning false.
        /// </summary>
        public bool FirmwareUpdate(ComConnectV1 comCon, TextBox txtStatus, E_DMS_HWtype dmsHWType, string fileName, string hexOverride) {

            txtStatus.ExTextSet("");
            int pages = ReadHexFile(dmsHWType, fileName, hexOverride);
            txtStatus.ExAppend("Pages found: " + pages.ToString());
            if (pages == 0) return false; //no image read, nothing to program

            ComV1 Com = comCon.GetComSubClass();

            if (Com.Open(0) != 0) {
                MessageBox.Show("Com port open failed\r\nPort may already be open from terminal or another application");
                return false;
            }

            txtStatus.ExAppend("\r\nSearching for sensor...");
            DMSbootLoaderStart(dmsHWType, Com);

            // Each hardware type has its own pair: the character the loader sends when it is
            // present, and the reply that starts the transfer. DMSv2 and any type not listed here
            // use 's' and 'Y'.
            string found = "s";
            string okToProceed = "Y";
            if (dmsHWType == E_DMS_HWtype.DMSv3) {
                found = "u";
                okToProceed = "U";
            }
            if (dmsHWType == E_DMS_HWtype.BTmod) {
                found = "b";
                okToProceed = "B";
            }
            if (dmsHWType == E_DMS_HWtype.D_X) {
                found = "d";
                okToProceed = "D";
            }

            // If the loader does not announce itself within 9 seconds, the user gets one chance to
            // power-cycle the sensor, followed by a second 9-second wait.
            if (!Com.SendExpect("", found, 9000).OK) {
                DialogResult result = MessageBox.Show("Error at auto-reset\nManual power reset required" +
                     "\nPress OK then toggle sensor power (off then back on)" +
                     "\nPower reset must be within 8 seconds of pressing OK", "Manual Reset", MessageBoxButtons.OKCancel);
                if (result == DialogResult.Cancel) {
                    Com.Close();
                    return false;
                }

                txtStatus.ExAppend("\r\nWaiting for manual power reset...");

                if (!Com.SendExpect("", found, 9000).OK) {
                    MessageBox.Show("Sensor not found\r\nCheck connection and power");
                    Com.Close();
                    return false;
                }
            }

            if (Com.Write(okToProceed) != 0) {
                MessageBox.Show("write error");
                Com.Close();
                return false;
            }

            //send the packets
            //        /find 's'
            //        /write 'Y'
            //        /find 'p'
            //        /write H-addr
            //        /write L-addr
            //        /write data[256]



            txtStatus.ExAppend("\r\nprogramming sensor...");
            Application.DoEvents();

            string pastText = "";

            for (int i = 0; i < pagedatalist.Count(); i++) {

                // Removes the previously appended "page:N" text so only the current page number
                // stays at the end of the status box. For example, "...page:4" loses its last 6
                // characters and then "page:5" is appended.
                string statusText = txtStatus.ExText();
                statusText = statusText.Substring(0, txtStatus.Text.Length - pastText.Length);
                txtStatus.ExTextSet(statusText);

                pastText = "page:" + i.ToString();
                txtStatus.ExAppend(pastText);

                // The loader asks for every page with 'p'. If it does not arrive within 4 seconds
                // the transfer is abandoned.
                if (!Com.SendExpect("", "p", 4000).OK) {
                    MessageBox.Show("page (p) not received");
                    Com.Close();
                    return false;
                }

                byte[] pageBytes = new byte[2];
                // The page index goes out big-endian; page 165 (0x00A5) is sent as 0x00, 0xA5.
                pageBytes[0] = (byte)((pagedatalist[i].page >> 8) & 0xFF);
                pageBytes[1] = (byte)(pagedatalist[i].page & 0xFF);

                Com.Write(pageBytes);

                Com.Write(pagedatalist[i].data);
                byte[] echoBytes = new byte[pagedatalist[i].data.Length];
                // The sensor echoes the page back, and the echo must match it byte for byte before
                // "+" is sent and the next page is started.
                Com.Read(ref echoBytes, 2000);

                bool match = echoBytes.SequenceEqual(pagedatalist[i].data);
                if (match) {
                    Com.Write("+");
                }
                else {
                    MessageBox.Show("failed page confirm");
                    Com.Close();
                    return false;
                }
            }

            // After the last page, two bytes of value 170 are written, then the method waits 3
            // seconds before closing the port.
            Com.Write(new byte[] { 170, 170 });

            txtStatus.ExAppend("\r\nWaiting for restart");

            Util.Delay(3000);

            Com.Close();
            return true;
        }


        /// <summary>
        /// The sensor is always pinged as DMSv2 here, whatever dmsHWType holds. An empty RCDflag
        /// keeps the sensor's own model flag, and a serial of 0 keeps its current serial.
        /// </summary>
        public bool FirmwareConfigUpdate(ComConnectV1 comCon, TextBox txtStatus, E_DMS_HWtype dmsHWType, string RCDflag, int serial) {

            string buf;

            //firmware update confirm
            ComV1 com = comCon.GetComSubClass();
            com.Open();

            // If the first ping fails, the sensor is pinged at 9600, sent "/b", and reopened at
            // 19200, where it must answer a second ping.
            if (!DMSping(E_DMS_HWtype.DMSv2, com)) {
                com.Close();
                com.Open(9600);
                if (!DMSping(E_DMS_HWtype.DMSv2, com)) {
                    MessageBox.Show("sensor not responding\ncheck bps setting");
                    com.Close();
                    return false;
                }
                com.Write("/b");
                com.Close();
                com.Open(19200);
                if (!DMSping(E_DMS_HWtype.DMSv2, com)) {
                    MessageBox.Show("sensor not responding\ncheck bps setting (v3)");
                    com.Close();
                    return false;
                }
            }

            com.Write("/1~");

            if (!com.SendExpect("", "c", 5000).OK) {
                MessageBox.Show("serial config not found");
                com.Close();
                return false;
            }

            // The text after the expected prompt is read next; if it contains "multi", the menu is
            // the old style, which also asks for a channel field.
            ComV1.SendExpectRtn configMode = com.SendExpect("c", "Entering configuration mode(model+", 5000);
            if (!configMode.OK) {
                MessageBox.Show("Firmware upload complete but serial config not found-stage 2");
                com.Close();
                return false;
            }

            buf = com.ReadLn();
            bool oldSingleDualStyle = false;
            if (buf.Contains("multi")) {
                txtStatus.ExAppend("\r\nserial config detected (old style)");
                oldSingleDualStyle = true;
            }
            else {
                txtStatus.ExAppend("\r\nserial config detected");
            }


            Task.Delay(500).Wait();  //give config mode time to start. some don't send the *c* response until intro transmission is complete

            com.ClearRx();
            com.Write(" \n");

            // Each menu field is read up to its ':' separator. The first field must be "config",
            // then the model flag must be "d" or "r".
            buf = com.ReadLn(':', 2000);
            if (buf.Trim() != "config") {
                MessageBox.Show("configuration menu not found");
                com.Close();
                return false;
            }

            string strRCDflag = com.ReadLn(':', 1000).Trim();
            if (strRCDflag == "d")
                txtStatus.ExAppend("\r\nd model found");
            else if (strRCDflag == "r")
                txtStatus.ExAppend("\r\nrc model found");
            else {
                txtStatus.ExAppend("\r\nmodel not detected");
                com.Close();
                return false;
            }

            if (RCDflag == "") RCDflag = strRCDflag;

            string strChannel = "";
            if (oldSingleDualStyle) {
                // Old-style menus only: "n" means single channel and "y" means dual channel;
                // anything else aborts.
                strChannel = com.ReadLn(':', 1000).Trim();
                if (strChannel == "n")
                    txtStatus.ExAppend("\r\nsingle channel");
                else if (strChannel == "y")
                    txtStatus.ExAppend("\r\ndual channel");
                else {
                    txtStatus.ExAppend("\r\nchannel not detected");
                    com.Close();
                    return false;
                }
            }

            buf = com.ReadLn(':', 1000);

            int oldSerial;
            // If parsing fails, oldSerial stays 0, so the range check 1 to 32000 also rejects text
            // that is not a number.
            int.TryParse(buf, out oldSerial);
            if ((oldSerial < 1) || (oldSerial > 32000)) {
                txtStatus.ExAppend("\r\nserial not detected");
                com.Close();
                return false;
            }

            txtStatus.ExAppend("\r\nDMS serial=" + oldSerial.ToString());

            if (serial == 0) serial = oldSerial;
            Application.DoEvents();

            string restofstring;
            string expectedreply;

            // The reply is sent as a single line and must be echoed with ':' separators and the
            // serial right-aligned to 5 characters. With flag "d" and serial 123 the method sends
            // "d123" and expects "d:  123:". In the old style with channel "y" it sends "dy123"
            // and expects "d:y:  123:".
            if (oldSingleDualStyle) {
                restofstring = RCDflag + strChannel + serial.ToString();
                expectedreply = RCDflag + ":" + strChannel + ":" + serial.ToString().PadLeft(5) + ":";
            }
            else {
                restofstring = RCDflag + serial.ToString();
                expectedreply = RCDflag + ":" + serial.ToString().PadLeft(5) + ":";
            }

            if (!com.SendExpect(restofstring + "\n", expectedreply, 1000).OK) {
                MessageBox.Show("config confirm failed");
                com.Close();
                return false;
            }

            txtStatus.ExAppend("\r\nupdate=" + expectedreply);

            // "s" saves the configuration, and the sensor must answer "save:" within 1 second.
            if (!com.SendExpect("s\n", "save:", 1000).OK) {
                MessageBox.Show("config confirm failed stage 2");
                com.Close();
                return false;
            }

            com.Close();
            return true;
        }


        /// <summary>
        /// One parsed record. chksum is the byte read from the file and chksumPC is the value
        /// computed from the other bytes; a parse succeeds only when the two match.
        /// </summary>
        public class HexLine {
            public string strline;
            public byte[] intvals;
            public byte chksum;
            public byte chksumPC;
            public byte count;
            public ushort addr;
            public byte rectype;
            public byte[] data;

            /// <summary>
            /// Prints the fields and the data bytes in decimal. It reads count entries from data,
            /// which HexToImage sizes to exactly count.
            /// </summary>
            public override string ToString() {
                StringBuilder sb = new StringBuilder();
                sb.Append("addr:" + addr.ToString() + " rec:" + rectype.ToString() + " chksum:" + chksum.ToString() + " chkPC:" + chksumPC.ToString());
                sb.Append(" count:" + count.ToString());
                sb.Append(" data:");
                for (int i = 0; i < count; i++) {
                    sb.Append(" " + data[i].ToString());
                }

                return sb.ToString();
            }

        }
    }
}
