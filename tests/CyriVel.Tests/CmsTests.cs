/*
 * Runs Bluetooth module channels through BenchWindow, with configuration strings that give each
 * device's name, options and pairing state. The tests check the pairing gate, packet-mode sync
 * with the module's angle data, and the CMS log file. RemoveCMSpairings is run against a
 * three-device list set in BT_DEVICES. Discovery is then expected to report only the device
 * without the bDMS prefix as paired.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using InTheHand.Net.Sockets;
using SelleLin;
using Xunit;

namespace CyriVel.Tests
{
    public class CmsTests
    {
        [Fact]
        public void BluetoothChannelSyncsInPacketModeWithTheModulesAngles()
        {
            using (BenchWindow b = new BenchWindow("bDMS c1|dms=0,bt|paired"))
            {
                // Combo index 2 comes back as row 3, so rows are one-based against the combo
                // index; index 4 likewise logs as "5" further down.
                b.Get<ComboBox>("cmbRow1").SelectedIndex = 2;
                b.Channel(1, "bDMS c1");
                b.Run();
                clsDMSv2 dms = b.W.mainLoop.dmsA[0];
                // A bDMS module over Bluetooth syncs in packet mode, not CLI.
                Assert.False(dms.CLImode);
                // Pump waits until the predicate holds; reading starts only once both CMS data and
                // a positive near distance have arrived.
                Assert.True(BenchWindow.Pump(() => dms.target.cms != null && dms.target.near.ToDbl() > 0));
                clsCMSdata m = dms.target.cms;
                Assert.Equal(3, m.row);
                Assert.InRange(m.batChrg, 50, 100);
                // Both angles come from the gravity vector through Atan2 in degrees: AngleL from Z
                // against Y, and AngleS from Z against X.
                Assert.Equal(Math.Atan2(m.GZ, m.GY) * 180 / Math.PI, m.AngleL, 3);   // about 15..25 degrees of tilt
                Assert.InRange(m.AngleL, 14, 26);
                Assert.Equal(Math.Atan2(m.GZ, m.GX) * 180 / Math.PI, m.AngleS, 3);
                Assert.InRange(dms.target.near.ToDbl(), 980, 1020);
                Assert.True(BenchWindow.Pump(() => b.Get<UserControls.ucCMS_V4>("ucCms1").Controls.Find("lblRow", true)[0].Text == "3"));
            }
        }

        [Fact]
        public void UnpairedModuleIsRefusedUntilPaired()
        {
            using (BenchWindow b = new BenchWindow("bDMS c2|dms=0,bt|unpaired"))
            {
                // Before the scan the unpaired module is not in the port list, so Port gives -1.
                Assert.Equal(-1, b.Port("bDMS c2"));                  // not among the remembered devices
                b.Click("btnScanBT");
                Assert.True(BenchWindow.Pump(() => b.Port("bDMS c2") >= 0));
                b.Channel(1, "bDMS c2");
                b.Click("btnRun");
                // Run is refused with this message and the main loop stays off, so pairing is
                // checked before any channel opens.
                Assert.Equal("Pair all channels and retry", BenchWindow.CloseMessageBox());
                Assert.True(b.State(clsMainLoop.E_MLstate.off));

                ComConnectV1 con = (ComConnectV1)b.Get<ComboSync1>("cmbDMS1").SelectedItem;
                // Pairs the selected item's device address with PIN 1234; after that the same Run
                // succeeds.
                Assert.True(InTheHand.Net.Bluetooth.BluetoothSecurity.PairRequest(con.BTinfo.DeviceAddress, "1234"));
                b.Run();
            }
        }

        [Fact]
        public void RemovePairingsUnpairsOnlyCmsModules()
        {
            Environment.SetEnvironmentVariable("BT_DEVICES", "bDMS r1=00:01=127.0.0.1:1=paired;Headset r2=00:02=127.0.0.1:2=paired;bDMS r3=00:03=127.0.0.1:3=paired");
            ComUtilV1.RemoveCMSpairings();
            BluetoothDeviceInfo[] paired = new BluetoothClient().DiscoverDevices(255, true, true, false, false);
            Assert.Equal(new[] { "Headset r2" }, paired.Select(d => d.DeviceName));
        }

        [Fact]
        public void CmsTabLogsTheCmsFormatWithTheRow()
        {
            // The file name is unique to each run, so parallel or repeated runs never share a
            // file; it is deleted once read.
            string file = Path.Combine(Path.GetTempPath(), "cyrivel_cms_" + Guid.NewGuid().ToString("N") + ".txt");
            using (BenchWindow b = new BenchWindow("bDMS c4|dms=0,bt|paired"))
            {
                b.Get<ComboBox>("cmbRow1").SelectedIndex = 4;
                b.Channel(1, "bDMS c4");
                b.Run();
                // The file is chosen after Run and before logging is ticked on.
                b.Get<ButtonFileBrowse>("btnCmsLogFile").FileName = file;
                b.Get<CheckBox>("chkCmsLogSave").Checked = true;
                Assert.True(BenchWindow.Pump(() => b.W.mainLoop.logLoop.LogWrites >= 3));
                b.Get<CheckBox>("chkCmsLogSave").Checked = false;
            }
            string[] lines = File.ReadAllLines(file);
            File.Delete(file);
            Assert.StartsWith("TimeStamp\tRow\tRatio\tSNR\tClearance\tTare\tAngle", lines[0]);
            string[] f = lines[1].Split('\t');
            // One time stamp plus six fields for each of four channels gives 25 fields: f[1] is
            // the row, f[4] the clearance and f[6] the angle.
            Assert.Equal(1 + 4 * 6, f.Length);
            Assert.Equal("5", f[1]);
            Assert.InRange(double.Parse(f[4]), 980, 1020);
            Assert.InRange(double.Parse(f[6]), 14, 26);
        }
    }
}
