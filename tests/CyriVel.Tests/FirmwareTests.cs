/*
 * Tests firmware image handling and the Firmware tab's update procedure against simulated sensors.
 * HexToImage is tested directly for paging, the 0xFF fill and checksum refusal. The other tests
 * set the tab's controls through BenchWindow, click btnFWupdate or btnFWconfig and wait on the
 * worker thread held in clsFirmwareUpdate.Tdata.T. They then compare the status text and the
 * simulated sensor's firmware. The Update helper holds the port-select, click and wait steps
 * shared by the passing cases.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using SelleLin;
using Xunit;

namespace CyriVel.Tests
{
    public class FirmwareTests
    {
        [Fact]
        public void HexImageIsPagedOverTheWholeMemoryAndABadChecksumRefused()
        {
            FWupdateC fw = new FWupdateC();
            // The four data bytes land at byte 256 of memory. The return value is the page count
            // over the whole memory, not just the written pages: 256 pages of 256 bytes here, and
            // 128 pages of 512 bytes below, both covering 65536 bytes.
            Assert.Equal(256, fw.HexToImage(":0401000001020304F1\n:02FF0000AABB9A\n:00000001FF", 256));
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, fw.pagedatalist[1].data.Take(4));
            Assert.Equal(0xFF, fw.pagedatalist[1].data[4]);                      // unwritten memory reads 0xFF
            Assert.Equal(new byte[] { 0xAA, 0xBB }, fw.pagedatalist[255].data.Take(2));
            Assert.Equal(128, fw.HexToImage(":0401000001020304F1\n:00000001FF", 512));   // the BT module's pages
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, fw.pagedatalist[0].data.Skip(256).Take(4));

            int pages = -1;
            // The same record with its last byte raised by one fails the checksum. Exactly one
            // message box is shown, and 0 pages are returned, overwriting the -1 preset.
            Assert.Equal(new[] { "Checksum error" }, BenchWindow.MessageBoxes(() => pages = fw.HexToImage(":0401000001020304F2", 256)));
            Assert.Equal(0, pages);
        }

        [Fact]
        public void FirmwareVersionsListedPerSensorType()
        {
            // GetRes gives each hardware type its own list of versions. GetFWimage returns the
            // image text for a version, which starts with the record mark ':'.
            Assert.Equal(new[] { "2.615", "2.665", "2.777", "2.778" }, clsFirmwareUpdate.GetRes(clsDMSv2.E_DMS_HWtype.DMSv2));
            Assert.Equal(new[] { "3.206", "3.300", "3.301", "3.303" }, clsFirmwareUpdate.GetRes(clsDMSv2.E_DMS_HWtype.DMSv3));
            Assert.Equal(new[] { "5.209", "5.210", "5.211", "5.212" }, clsFirmwareUpdate.GetRes(clsDMSv2.E_DMS_HWtype.BTmod));
            Assert.Equal(new[] { "1.000" }, clsFirmwareUpdate.GetRes(clsDMSv2.E_DMS_HWtype.D_X));
            Assert.StartsWith(":", clsFirmwareUpdate.GetFWimage("3.301"));
        }

        [Fact]
        public void FullUpdateProgramsTheResourceImageAndKeepsTheSensorRunning()
        {
            using (BenchWindow b = new BenchWindow("Welralor DMS u2|dms=0,packet"))
            {
                Update(b, "Welralor DMS u2", "btnFWupdate", "2.777");
                string status = b.Get<TextBox>("txtStatus").Text;
                Assert.Contains("Pages found: 256", status);
                Assert.Contains("Firmware update complete", status);
                Assert.EndsWith("Finished OK", status);
                // The reference image is parsed the same way with 256-byte pages, so the sensor's
                // whole memory must match it byte for byte.
                FWupdateC expected = new FWupdateC();
                expected.HexToImage(clsFirmwareUpdate.GetFWimage("2.777"), 256);
                Assert.Equal(expected.memimage, ((DeviceSim.DmsSensor)DeviceSim.Bench.Device(b.Ports[0])).Firmware);
            }
        }

        [Fact]
        public void AHexFileWithABadChecksumOrAnEmptyOneProgramsNothing()
        {
            string file = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(file, ":0401000001020304F2\n:00000001FF\n");
            AppState.FactoryMode = true;                                        // the "File" choice
            try
            {
                using (BenchWindow b = new BenchWindow("Welralor DMS u4|dms=0,packet"))
                {
                    // The sensor's memory before any click; after each refused attempt it must
                    // still be the same.
                    byte[] before = ((DeviceSim.DmsSensor)DeviceSim.Bench.Device(b.Ports[0])).Firmware;
                    ComboSync1 com = b.Get<ComboSync1>("cmbFWComPort");
                    com.SelectedIndex = com.FindStringExact("USB: Welralor DMS u4");
                    b.Get<ComboBox>("cmbFWversion").SelectedItem = "File";
                    b.Get<TextBox>("txtFileName").Text = file;
                    System.Threading.Thread started = clsFirmwareUpdate.Tdata.T;
                    b.Click("btnFWupdate");
                    // The bad record gives one message box, and the worker gets up to 20000 ms to
                    // finish before the wait gives up.
                    Assert.Equal(new[] { "Checksum error" }, BenchWindow.PumpAnsweringOK(() => clsFirmwareUpdate.Tdata.T != started && !clsFirmwareUpdate.Tdata.T.IsAlive, 20000));
                    Assert.Equal("Pages found: 0", b.Get<TextBox>("txtStatus").Text);
                    Assert.Equal(before, ((DeviceSim.DmsSensor)DeviceSim.Bench.Device(b.Ports[0])).Firmware);

                    // An empty file raises no message box at all, yet it still programs nothing.
                    System.IO.File.WriteAllText(file, "");
                    started = clsFirmwareUpdate.Tdata.T;
                    b.Click("btnFWupdate");
                    Assert.Empty(BenchWindow.PumpAnsweringOK(() => clsFirmwareUpdate.Tdata.T != started && !clsFirmwareUpdate.Tdata.T.IsAlive, 20000));
                    Assert.Equal("Pages found: 0", b.Get<TextBox>("txtStatus").Text);   // not a whole image of 0xFF
                    Assert.Equal(before, ((DeviceSim.DmsSensor)DeviceSim.Bench.Device(b.Ports[0])).Firmware);
                }
            }
            finally
            {
                // Factory mode is static state, so it is reset in finally even when an assertion
                // fails, keeping it out of later tests.
                AppState.FactoryMode = false;
                System.IO.File.Delete(file);
            }
        }

        [Fact]
        public void UpdateOnlySetsSerialAndModelTheSensorThenReports()
        {
            using (BenchWindow b = new BenchWindow("microDMS u3|dms=0"))
            {
                b.Get<TextBox>("txtFWserial").Text = "1234";
                b.Get<ComboBox>("cmbFWcableType").SelectedIndex = 1;                  // RC
                // With no version picked, the config button sends only the serial and cable type,
                // so no image is paged, as the absent "Pages found" text shows.
                Update(b, "microDMS u3", "btnFWconfig", null);
                Assert.Contains("update=r: 1234:", b.Get<TextBox>("txtStatus").Text);
                Assert.DoesNotContain("Pages found", b.Get<TextBox>("txtStatus").Text);

                // The values are read back through a main-loop run on channel 1, so they are
                // checked as the sensor reports them rather than as the tab shows them.
                b.Channel(1, "microDMS u3");
                b.Run();
                Assert.Equal(1234u, b.W.mainLoop.dmsA[0].Ro.serial);
                Assert.True(b.W.mainLoop.dmsA[0].Ro.RC);
            }
        }

        /// <summary>
        /// Selects the sensor's USB entry and, if given, a firmware version, then clicks the
        /// button. It waits up to 20000 ms for a worker thread other than the one present before
        /// the click to finish, so an earlier finished thread is not taken for this run. The run
        /// must show no message box and end its status with "Finished OK".
        /// </summary>
        private static void Update(BenchWindow b, string port, string button, string version)
        {
            ComboSync1 com = b.Get<ComboSync1>("cmbFWComPort");
            com.SelectedIndex = com.FindStringExact("USB: " + port);
            if (version != null) b.Get<ComboBox>("cmbFWversion").SelectedItem = version;
            System.Threading.Thread before = clsFirmwareUpdate.Tdata.T;
            b.Click(button);
            Assert.Empty(BenchWindow.PumpAnsweringOK(() => clsFirmwareUpdate.Tdata.T != before && !clsFirmwareUpdate.Tdata.T.IsAlive, 20000));
            Assert.EndsWith("Finished OK", b.Get<TextBox>("txtStatus").Text);
        }

        [Fact]
        public void SerialOutsideTheRangeIsRefused()
        {
            using (BenchWindow b = new BenchWindow("microDMS u1|dms=0"))
            {
                ComboSync1 port = b.Get<ComboSync1>("cmbFWComPort");
                port.SelectedIndex = port.FindStringExact("USB: microDMS u1");
                // 5 is under the lower bound of 9, so the click shows the range message instead of
                // starting an update.
                b.Get<TextBox>("txtFWserial").Text = "5";
                b.Click("btnFWupdate");
                Assert.Equal("Serial number error\nSerial must be between 9 and 32000 or blank (no change)", BenchWindow.CloseMessageBox());
                b.Get<TextBox>("txtFWserial").Text = "32001";
                // The next click is made only once the worker state reads Off.
                Assert.True(BenchWindow.Pump(() => clsFirmwareUpdate.Tdata.Tstate == TagX.E_procState.Off));
                b.Click("btnFWconfig");
                Assert.StartsWith("Serial number error", BenchWindow.CloseMessageBox());
            }
        }
    }
}
