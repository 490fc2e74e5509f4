/*
 * Covers the DMS sensor path, from bench runs through BenchWindow channels and the main loop down
 * to a clsDMSv2 built directly by Sensor. Device names reach the port layer through FTDI_DEVICES
 * as name=host:port entries separated by ';'. That lets a test point a name at a DeviceSim bench
 * port, a Relay or a listener of its own. Relay sits between host and device to record what the
 * host sent and to drop bytes in either direction, which reproduces a lost reply or a mute sensor.
 * Table builds calibration tables in micron from distance and signal pairs for GetDistance and
 * SetCal.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using SelleLin;
using Xunit;

namespace CyriVel.Tests
{
    public class DmsTests
    {
        [Fact]
        public void RunSyncsTheSensorAndShowsItsDistanceFromTheCalTable()
        {
            using (BenchWindow b = new BenchWindow("microDMS t1|dms=0,sn=4101"))
            {
                // The bench distance is set before Run, so the first readings should be near 1200.
                DeviceSim.Bench.Distance = 1200;
                b.Channel(1, "microDMS t1");
                b.Run();
                clsDMSv2 dms = b.W.mainLoop.dmsA[0];
                Assert.True(dms.CLImode);
                Assert.Equal(4101u, dms.Ro.serial);
                // The table chosen by calSelect has to be loaded by the time Run returns.
                Assert.NotNull(dms.CalTables[dms.Rd.calSelect]);
                Assert.True(BenchWindow.Pump(() => b.Get<Label>("lblNear").Text.Trim() != "" && b.Get<Label>("lblSerial").Text == "4101"));
                // Allows ±20 around the set distance of 1200.
                Assert.InRange(dms.target.near.ToDbl(), 1180, 1220);
                Assert.InRange(double.Parse(b.Get<Label>("lblNear").Text), 1180, 1220);
                Assert.Equal("16", b.Get<ComboBox>("cmbAvg").Text);
                // Colors are compared as ARGB ints, because Color equality also compares names and
                // a named color would differ from the same value built from ARGB.
                Assert.Equal(Color(BackColors.Green), Color(b.Get<ComboSync1>("cmbDMS1").BackColor));

                b.Click("btnStop");
                Assert.True(b.State(clsMainLoop.E_MLstate.off));
                Target[] read = dms.queTargetHistory.ToArray();
                // The last two history entries must carry different times, so each target keeps
                // the time of its own read.
                Assert.NotEqual(read[read.Length - 2].timeStamp, read[read.Length - 1].timeStamp);   // not the next read's time
            }
        }

        [Fact]
        public void ConfigTheSensorRefusesIsReadBackAndAnAveragingOffTheListIsLeft()
        {
            using (BenchWindow b = new BenchWindow("microDMS t7|dms=0"))
            {
                // A separate connection sets the sensor's averaging before the app connects at
                // all.
                using (TcpClient c = new TcpClient("127.0.0.1", b.Ports[0]))   // the sensor set to average 2^0
                {
                    new StreamWriter(c.GetStream()) { AutoFlush = true, NewLine = "\n" }.WriteLine("/setConfig avg 0");
                    // The sensor echoes the command back without its leading slash.
                    Assert.Equal("setConfig avg 0", new StreamReader(c.GetStream()).ReadLine());
                }
                b.Channel(1, "microDMS t7");
                b.Run();
                clsDMSv2 dms = b.W.mainLoop.dmsA[0];
                // Averaging 2^0 = 1 is not in the list, so once config has reached the panel the
                // combo shows no selection.
                Assert.True(BenchWindow.Pump(() => b.W.ucDMS.ConfigCnt == dms.ConfigCnt && b.Get<ComboBox>("cmbAvg").SelectedIndex == -1));
                int cycles = b.W.mainLoop.CycleCnt;
                // Ten more cycles give any write-back of the averaging time to happen before it is
                // checked.
                Assert.True(BenchWindow.Pump(() => b.W.mainLoop.CycleCnt > cycles + 10));
                Assert.Equal(0, dms.Rd.readAvg);                          // not 12 - (-1), written as 13

                NumericUpDown gain = b.Get<NumericUpDown>("numGain", "tabDMS");
                gain.Value = 0;                                           // the sensor takes 1..255
                Assert.True(BenchWindow.Pump(() => b.W.ErrLog.StrAll.Contains("SetConfig failed")));
                // After the refused write, the gain is read back from the sensor as 100 and the
                // control is reset to match.
                Assert.True(BenchWindow.Pump(() => dms.Rd.gain == 100 && gain.Value == 100));
            }
        }

        [Fact]
        public void AveragingChosenIsWrittenToTheSensorAndReadBackOnTheNextRun()
        {
            using (BenchWindow b = new BenchWindow("Welralor DMS t2|dms=0,packet"))
            {
                b.Channel(1, "Welralor DMS t2");
                b.Run();
                Assert.False(b.W.mainLoop.dmsA[0].CLImode);
                ComboBox avg = b.Get<ComboBox>("cmbAvg");
                clsDMSv2 dms = b.W.mainLoop.dmsA[0];
                // The test waits for sync and for the panel's config count to match before
                // changing averaging, so the first config read can't overwrite the choice.
                Assert.True(BenchWindow.Pump(() => dms.Rd.Tformat == 14 && b.W.ucDMS.ConfigCnt == dms.ConfigCnt && avg.Text == "16"));
                avg.SelectedIndex = avg.FindStringExact("512");
                // 512 = 2^9, so readAvg holds the exponent 9.
                Assert.True(BenchWindow.Pump(() => dms.Rd.readAvg == 9));

                b.Click("btnStop");
                Assert.True(b.State(clsMainLoop.E_MLstate.off));
                b.Run();
                // After Stop and a new Run the value comes from the sensor's own config, so 9
                // shows it was stored there.
                Assert.Equal(9, b.W.mainLoop.dmsA[0].Rd.readAvg);
                Assert.True(BenchWindow.Pump(() => avg.Text == "512"));
            }
        }

        [Fact]
        public void ErrorLogStillShowsNewErrorsOnceFull()
        {
            clsErrorLog log = new clsErrorLog(null);
            for (int i = 1; i <= 1000; i++) log.Add("error " + i);
            // After 1000 adds the first one is dropped and the newest is last. Including ":" and
            // "\r\n" keeps "error 1" from matching "error 10" and similar entries.
            Assert.Equal(999, log.Cnt);                                   // the last 999 kept
            Assert.EndsWith(":error 1000\r\n", log.StrAll);
            Assert.DoesNotContain(":error 1\r\n", log.StrAll);
        }

        [Fact]
        public void StreamRaisesTheRateAndRunReturnsToRun()
        {
            using (BenchWindow b = new BenchWindow("Welralor DMS t3|dms=0,packet,bps=1000000"))
            {
                b.Channel(1, "Welralor DMS t3");
                b.Run();
                // Waits until a run rate has been measured, which serves as the baseline for
                // stream.
                Assert.True(BenchWindow.Pump(() => b.W.mainLoop.CycleSec > 0));
                double runRate = b.W.mainLoop.CycleSec;
                b.Click("btnStream");
                clsDMSv2 dms = b.W.mainLoop.dmsA[0];
                // Stream must at least triple the cycle rate, with the reading still valid and no
                // errors logged.
                Assert.True(BenchWindow.Pump(() => dms.StreamMode && b.W.mainLoop.CycleSec > 3 * runRate));
                Assert.Equal(clsMainLoop.E_MLstate.stream, b.W.mainLoop.MLstate);
                Assert.InRange(dms.target.near.ToDbl(), 980, 1020);
                Assert.Equal(0, b.W.ErrLog.Cnt);

                b.Click("btnRun");                       // Run while streaming returns to run
                Assert.True(BenchWindow.Pump(() => !dms.StreamMode && b.W.mainLoop.MLstate == clsMainLoop.E_MLstate.run));
                int cnt = b.W.mainLoop.CycleCnt;
                Assert.True(BenchWindow.Pump(() => b.W.mainLoop.CycleCnt > cnt + 10));
            }
        }

        [Fact]
        public void LogFileGetsAHeaderAndDmsFormatLines()
        {
            string file = Path.Combine(Path.GetTempPath(), "cyrivel_log_" + Guid.NewGuid().ToString("N") + ".txt");
            using (BenchWindow b = new BenchWindow("microDMS t4|dms=0,sn=4104"))
            {
                b.Channel(2, "microDMS t4");
                // Channel 1 is disabled with no port, so the sensor's fields sit in the second
                // block of the log.
                b.Channel(1, null, false);
                b.Get<ButtonFileBrowse>("btnLogFile").FileName = file;
                b.Run();
                b.Get<CheckBox>("chkLogSave").Checked = true;
                Assert.True(BenchWindow.Pump(() => b.W.mainLoop.logLoop.LogWrites >= 3));
                Assert.False(b.Get<Button>("btnLogFile").Enabled);     // no file change while logging
                b.Get<CheckBox>("chkLogSave").Checked = false;
            }
            string[] lines = File.ReadAllLines(file);
            File.Delete(file);
            Assert.StartsWith("TimeStamp\tSerial\tSignal\tSNR\tSNR percent\tTemperature", lines[0]);
            string[] f = lines[1].Split('\t');
            // One time stamp plus ten fields for each of four channels gives 41. Channel 2 spans
            // f[11]..f[20], so f[11] is its serial and f[16] its sixth field.
            Assert.Equal(1 + 4 * 10, f.Length);
            Assert.Equal("", f[1]);                                     // channel 1 off: blank fields
            Assert.Equal("4104", f[11]);
            Assert.InRange(double.Parse(f[16]), 980, 1020);             // near, in the display's micron
        }

        [Fact]
        public void RunIsRefusedWithTheCodesOwnMessage()
        {
            using (BenchWindow b = new BenchWindow("Welralor DMS t5|dms=0,packet"))
            {
                // The three refusals come in order: no channel enabled, an enabled channel with no
                // port, and the same port on two channels. Each leaves the loop off.
                b.Channel(1, "Welralor DMS t5", false);
                b.Click("btnRun");
                Assert.Equal("Error: No channels enabled", BenchWindow.CloseMessageBox());
                Assert.True(b.State(clsMainLoop.E_MLstate.off));

                b.Channel(1, null);
                b.Click("btnRun");
                Assert.Equal("Error: no com selected on active channel", BenchWindow.CloseMessageBox());
                Assert.True(b.State(clsMainLoop.E_MLstate.off));

                b.Channel(1, "Welralor DMS t5");
                b.Channel(2, "Welralor DMS t5");
                b.Click("btnRun");
                Assert.StartsWith("Error: duplicate entries in com port list", BenchWindow.CloseMessageBox());
                Assert.True(b.State(clsMainLoop.E_MLstate.off));
            }
        }

        [Fact]
        public void DetectsCliOrPacketModeByPortAndAnswer()
        {
            // Start returns the loopback port of each new bench device.
            int cli = DeviceSim.Bench.Start("dms=0"), packet = DeviceSim.Bench.Start("dms=0,packet");
            Environment.SetEnvironmentVariable("FTDI_DEVICES", "Welralor c=127.0.0.1:" + cli + ";Welralor p=127.0.0.1:" + packet);
            try
            {
                Assert.True(Detected(ComV1.eComTypes.FTDI, "microDMS x"));                     // by name, before any I/O
                Assert.False(Detected(ComV1.eComTypes.BT, "bDMS x"));                          // Bluetooth: packet
                Assert.True(Detected(ComV1.eComTypes.FTDI, "Welralor c", open: true));         // CLI sensor answers /idn?
                Assert.False(Detected(ComV1.eComTypes.FTDI, "Welralor p", open: true));        // packet sensor answers the reset
            }
            finally
            {
                DeviceSim.Bench.Stop(cli);
                DeviceSim.Bench.Stop(packet);
            }
        }

        [Fact]
        public void GetDistanceReadsBothSidesOfADTableAndAnRcTable()
        {
            // The sensor is never opened; GetDistance works only on the table and the reading.
            clsDMSv2 dms = Sensor(ComV1.eComTypes.RS232, "COM: none");
            // The table rises to its peak of 1.0 at 2000 and falls again, so one ratio gives a
            // near and a far distance.
            CalTable d = Table(0, 0.1, 1000, 0.5, 2000, 1.0, 3000, 0.5, 4000, 0.1);
            dms.Rd.peakSignal = 2.0;
            dms.Rd.gain = 100;
            Target t = new Target { signal = 1.5 };                      // 0.75 of the peak
            Assert.True(dms.GetDistance(ref t, d));
            // 0.75 lies halfway between 0.5 at 1000 and 1.0 at 2000, giving near 1500; on the
            // falling side it is halfway from 1.0 at 2000 to 0.5 at 3000, giving far 2500. The
            // percentage, snrp, is 75.
            Assert.Equal(1500, t.near.ToDbl(), 6);
            Assert.Equal(2500, t.far.ToDbl(), 6);
            Assert.Equal(75, t.snrp, 6);
            dms.nearTarePos = new clsUOM.DistUOM { Distance = 500, UOM = clsUOM.E_UOM.micron };
            Assert.True(dms.GetDistance(ref t, d));
            // A tare of 500 is taken off the near distance: 1500 - 500 = 1000.
            Assert.Equal(1000, t.nearTare.ToDbl(), 6);
            t.signal = 2.2;                                              // above the table's peak: no distance
            // 2.2 / 2.0 = 1.1 is above the table's top value of 1.0, so the call returns false.
            Assert.False(dms.GetDistance(ref t, d));

            dms.Ro.RC = true;
            CalTable rc = Table(0, 0.2, 1000, 1.0, 2000, 2.0, 3000, 3.0);
            t.signal = 1.5;
            // With RC the rising table is matched against the signal 1.5 itself: halfway between
            // 1.0 at 1000 and 2.0 at 2000 gives 1500, and far is left at 0.
            Assert.True(dms.GetDistance(ref t, rc));
            Assert.Equal(1500, t.near.ToDbl(), 6);
            Assert.Equal(0, t.far.ToDbl());
            t.signal = 0.1;                                              // below the table
            Assert.False(dms.GetDistance(ref t, rc));
        }

        [Fact]
        public void WriteCliSendsAgainAfterABadLineAndGivesUpAfterTwo()
        {
            // A listener on a free loopback port acts as the sensor, so the test controls every
            // reply.
            TcpListener peer = new TcpListener(IPAddress.Loopback, 0);
            peer.Start();
            Environment.SetEnvironmentVariable("FTDI_DEVICES", "microDMS w=127.0.0.1:" + ((IPEndPoint)peer.LocalEndpoint).Port);
            clsDMSv2 dms = Sensor(ComV1.eComTypes.FTDI, "microDMS w");
            Assert.Equal(0, dms.Com.Open());
            using (TcpClient c = peer.AcceptTcpClient())
            {
                StreamReader rd = new StreamReader(c.GetStream());
                StreamWriter wr = new StreamWriter(c.GetStream()) { AutoFlush = true, NewLine = "\n" };
                Thread p = new Thread(() =>
                {
                    // Each send is answered by the next reply. The first call gets garbled, sends
                    // again and gets a valid line split on spaces. The second call gets noise
                    // twice and fails.
                    foreach (string reply in new[] { "garbled", "getConfig avg 4", "noise", "noise" })
                    {
                        rd.ReadLine();
                        wr.WriteLine(reply);
                    }
                });
                p.Start();
                Assert.True(dms.writeCLI("/getConfig", out string[] a));
                Assert.Equal(new[] { "getConfig", "avg", "4" }, a);
                Assert.False(dms.writeCLI("/getConfig", out a));
                // The peer thread only ends after reading four lines, so this proves exactly four
                // sends.
                Assert.True(p.Join(5000));
            }
            dms.Com.Close();
            peer.Stop();
        }

        [Fact]
        public void GainSetOnAChannelsPanelReachesTheSensor()
        {
            using (BenchWindow b = new BenchWindow("microDMS t6|dms=0"))
            {
                b.Channel(1, "microDMS t6");
                b.Run();
                clsDMSv2 dms = b.W.mainLoop.dmsA[0];
                UserControls.ucCMS_V1 panel = b.Get<UserControls.ucCMS_V1>("ucCh1");
                Assert.True(BenchWindow.Pump(() => panel.G.ConfigCnt == dms.ConfigCnt && panel.Enabled));
                b.Get<NumericUpDown>("numGain", "ucCh1").Value = 80;
                Assert.True(BenchWindow.Pump(() => dms.Rd.gain == 80));
                Assert.False(b.Get<UserControls.ucCMS_V1>("ucCh2").Enabled);      // no sensor on channel 2
            }
        }

        [Fact]
        public void CalTableSentAgainAfterALostReplyIsTheSameAndFailedCalLoadsAreRetried()
        {
            int packet = DeviceSim.Bench.Start("dms=0,packet"), cli = DeviceSim.Bench.Start("dms=0");
            using (Relay toPacket = new Relay(packet))
            using (Relay toCli = new Relay(cli))
            {
                Environment.SetEnvironmentVariable("FTDI_DEVICES", "Welralor r1=127.0.0.1:" + toPacket.Port + ";microDMS r2=127.0.0.1:" + toCli.Port);
                clsDMSv2 dms = Sensor(ComV1.eComTypes.FTDI, "Welralor r1");
                Assert.Equal(0, dms.Com.Open());
                // A short timeout makes the dropped reply time out quickly enough for SetCal to
                // send the table again.
                dms.Com.cTimeOut = 500;
                Assert.True(dms.DetectCLImode());
                CalTable cal = Table(0, 0.1, 1000, 0.5, 2000, 1.0);
                cal.description = "bench";
                dms.CalNew.Add(cal);
                toPacket.DropToHost = 3 + 9;                                  // the sensor's ready bytes and its reply
                Assert.True(dms.SetCal());
                // Splits the host's bytes at each 0x87 byte and keeps the characters below 0x80
                // after each split, without the line end. The two pieces are the two sends of the
                // table, and they must match.
                string[] sent = toPacket.Sent.Split('\x87').Skip(1).Select(t => new string(t.TakeWhile(c => c < 0x80).ToArray()).TrimEnd('\n')).ToArray();
                Assert.Equal(2, sent.Length);
                Assert.Equal(sent[0], sent[1]);
                dms.Com.Close();

                dms = Sensor(ComV1.eComTypes.FTDI, "microDMS r2");
                Assert.Equal(0, dms.Com.Open());
                Assert.True(dms.DetectCLImode() && dms.DMSsynchronize());
                // The bench sensor's table in slot 1 is loaded by a full sync.
                Assert.Equal("D_0-6mm", dms.CalTables[1].description);
                toCli.Mute = true;
                Assert.False(dms.DMSsynchronize(false, true));                 // the cal reload gets no answer
                // The failed reload leaves the slot as "empty" and not with the old table, and the
                // next sync loads it again.
                Assert.Equal("empty", dms.CalTables[1].description);
                toCli.Mute = false;
                Assert.True(dms.DMSsynchronize());
                Assert.Equal("D_0-6mm", dms.CalTables[1].description);
                dms.Com.Close();
            }
            DeviceSim.Bench.Stop(packet);
            DeviceSim.Bench.Stop(cli);
        }

        [Fact]
        public void ReadingMoreThanArrivedGivesOnlyWhatArrived()
        {
            using (BenchWindow b = new BenchWindow("bDMS p1|dms=0,bt|paired", "microDMS p2|dms=0"))
            {
                ComboSync1 cmb = b.Get<ComboSync1>("cmbDMS1");
                // Items are indexed by the position Port returns for each device name.
                ComConnectV1 bt = (ComConnectV1)cmb.Items[b.Port("bDMS p1")];
                ComV1 com = bt.GetComSubClass();
                Assert.Equal(0, com.Open(bt));
                com.WriteLn("/Pbtb");
                // Read asks for up to 200 chars but returns only the line that arrived.
                string line = Arrived(com).Read(200);
                Assert.EndsWith("\n", line);
                Assert.Equal(5, line.Split(' ').Length);                     // the module's charge, volts and g vector
                com.WriteLn("/Pbtb");
                Assert.Equal((byte)'\n', Arrived(com).ReadByte(200).Last());
                DeviceSim.Bench.Stop(b.Ports[0]);                            // the module switched off
                Assert.Equal("", com.ReadLn());                              // not the end of stream as a byte
                com.Close();

                ComConnectV1 usb = (ComConnectV1)cmb.Items[b.Port("microDMS p2")];
                com = usb.GetComSubClass();
                Assert.Equal(0, com.Open(usb));
                com.WriteLn("/idn?");
                // [^\0]* rules out NUL padding up to the 200 chars requested.
                Assert.Matches("^idn Welralor [^\0]*\n$", Arrived(com).Read(200));
                com.Close();
            }
        }

        private static ComV1 Arrived(ComV1 com)
        {
            Assert.True(BenchWindow.Pump(() => com.BytesAtPort() > 0, 5000));
            Thread.Sleep(200);                                                // the rest of the line
            return com;
        }

        /// <summary>
        /// the cable to a stand-in device, losing what crosses it: with Mute what the host sends, and the next
        /// DropToHost bytes the device sends; Sent: what the host sent (each byte a char)
        /// </summary>
        private sealed class Relay : IDisposable
        {
            /// <summary>
            /// volatile because the test sets it while the copy thread reads it.
            /// </summary>
            public volatile bool Mute;
            public int DropToHost;
            public readonly int Port;
            private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            private readonly System.Text.StringBuilder sent = new System.Text.StringBuilder();
            private TcpClient host, device;

            public Relay(int devicePort)
            {
                listener.Start();
                // Port 0 lets the system choose a free port, which is read back after Start.
                Port = ((IPEndPoint)listener.LocalEndpoint).Port;
                new Thread(() =>
                {
                    // Accepts one host only, then opens the device connection and runs one copy
                    // thread for each direction.
                    host = listener.AcceptTcpClient();
                    device = new TcpClient("127.0.0.1", devicePort);
                    new Thread(() => Copy(host, device, true)) { IsBackground = true }.Start();
                    Copy(device, host, false);
                }) { IsBackground = true }.Start();
            }

            public string Sent { get { lock (sent) return sent.ToString(); } }

            private void Copy(TcpClient from, TcpClient to, bool toDevice)
            {
                byte[] buf = new byte[4096];
                try
                {
                    // Copies until a read returns 0 when the other side closes; the exceptions
                    // raised when Dispose closes the sockets also end the copy.
                    for (int n; (n = from.GetStream().Read(buf, 0, buf.Length)) > 0;)
                    {
                        // Toward the device, Mute drops the whole chunk. Toward the host, up to
                        // DropToHost bytes are dropped and counted down, so with 12 and a first
                        // chunk of 3, all 3 are dropped and 9 remain.
                        int skip = toDevice ? (Mute ? n : 0) : Math.Min(n, DropToHost);
                        // Every byte the host sends is recorded, muted or not.
                        if (toDevice) lock (sent) sent.Append(buf.Take(n).Select(x => (char)x).ToArray());
                        else DropToHost -= skip;
                        // Writes only what follows the dropped prefix.
                        to.GetStream().Write(buf, skip, n - skip);
                    }
                }
                catch (Exception) { }
            }

            public void Dispose()
            {
                listener.Stop();
                host?.Close();
                device?.Close();
            }
        }

        private static bool Detected(ComV1.eComTypes type, string name, bool open = false)
        {
            clsDMSv2 dms = Sensor(type, name);
            // Opening is only needed when detection has to talk to the device; the name-based
            // cases detect with the port closed.
            if (open) Assert.Equal(0, dms.Com.Open());
            Assert.True(dms.DetectCLImode());
            dms.Com.Close();
            return dms.CLImode;
        }

        private static clsDMSv2 Sensor(ComV1.eComTypes type, string name)
        {
            // Name carries the "USB: " prefix, while ShortName and ConnectString hold the bare
            // name.
            ComConnectV1 con = new ComConnectV1 { comType = type, Name = "USB: " + name, ShortName = name, ConnectString = name };
            return new clsDMSv2(con, 0, new clsErrorLog(null));
        }

        private static CalTable Table(params double[] distSignal)
        {
            // Each pair is a distance in micron and its signal, so n values make n/2 points, all
            // in slot 1 with calGain 100 and snr 200.
            CalTable cal = new CalTable(distSignal.Length / 2) { slot = 1, calGain = 100 };
            for (int i = 0; i < cal.Pnts.Length; i++)
            {
                cal.Pnts[i].Distance = new clsUOM.DistUOM { Distance = distSignal[2 * i], UOM = clsUOM.E_UOM.micron };
                cal.Pnts[i].signal = distSignal[2 * i + 1];
                cal.Pnts[i].snr = 200;
            }
            return cal;
        }

        private static int Color(System.Drawing.Color c) { return c.ToArgb(); }
    }
}
