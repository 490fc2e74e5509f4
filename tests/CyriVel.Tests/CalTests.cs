using System;
using System.Linq;
using System.Windows.Forms;
using SelleLin;
using Xunit;

namespace CyriVel.Tests
{
    public class CalTests
    {
        [Fact]
        public void ValidDataRefusesShortUnnamedUngainedOrUnslottedTables()
        {
            // Each refusal must come with exactly one message box of that text.
            Assert.Equal(new[] { "Cal point count must be 3 or greater" }, BenchWindow.MessageBoxes(() => Assert.False(Table(2, "x", 100, 1).ValidData())));
            Assert.Equal(new[] { "Cal description must not be blank or greater than 24 characters" },
                BenchWindow.MessageBoxes(() => Assert.False(Table(3, "", 100, 1).ValidData())));
            Assert.Equal(new[] { "Cal gain cannot be 0" }, BenchWindow.MessageBoxes(() => Assert.False(Table(3, "x", 0, 1).ValidData())));
            // Slot 25 is refused with no message box at all, while slot 24 with three points, a
            // name and a gain passes below.
            Assert.Empty(BenchWindow.MessageBoxes(() => Assert.False(Table(3, "x", 100, 25).ValidData())));
            Assert.True(Table(3, "D_0-6mm", 100, 24).ValidData());
        }

        [Fact]
        public void DataTableInAnotherUnitComesBackAsTheSameTable()
        {
            CalTable cal = Table(3, "x", 90, 2);
            DataTableUOM mils = cal.ToDataTable(clsUOM.E_UOM.mI);
            // Table puts point i at 25.4*i microns, so row 1 is 25.4 um, which reads 1 in mI.
            Assert.Equal(25.4 / 25.4, (double)mils.Dt.Rows[1]["Distance"], 9);    // 25.4 micron is 1 mI
            CalTable back = new CalTable();
            // Converting back from mI must give the same distances to 9 places, and the same
            // signal and snr values.
            Assert.True(back.FromDataTable(mils));
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(cal.Pnts[i].Distance.ToDbl(), back.Pnts[i].Distance.ToDbl(), 9);
                Assert.Equal(cal.Pnts[i].signal, back.Pnts[i].signal);
                Assert.Equal(cal.Pnts[i].snr, back.Pnts[i].snr);
            }
            mils.UOMchange(clsUOM.E_UOM.mm);
            // After the switch to mm, row 2 (50.8 um) must read 0.0508.
            Assert.Equal(0.0508, (double)mils.Dt.Rows[2]["Distance"], 9);
        }

        [Fact]
        public void DistanceTextKeepsItsSignBeforeAUnit()
        {
            // The minus sign stays with the number when a unit follows it, and the unit in the
            // text wins over the micron default.
            clsUOM.DistUOM d = clsUOM.DistUOMstr("-5 mI", clsUOM.E_UOM.micron);
            Assert.Equal(-5, d.Distance);
            Assert.Equal(clsUOM.E_UOM.mI, d.UOM);
            // The spelled-out unit name is also accepted.
            Assert.Equal(12, clsUOM.DistUOMstr("12 milli-inch", clsUOM.E_UOM.micron).Distance);
        }

        [Fact]
        public void SensorModelDataSkipsAnUnknownLabelAndWarnsOfAMissingValue()
        {
            clsFactoryCal.clsFcalData[] models = null;
            // Three models: A is complete, B has a label the reader does not know, and C has a
            // label with no value after it.
            string[] warnings = BenchWindow.MessageBoxes(() => models = clsFactoryCal.ReadFcalData(
                "sensor A near 50 far 200 nearpnts 11 farpnts 21\nsensor B speed 3 near 2mm\nsensor C far"));
            Assert.Equal(new[] { "unknown calData label:speed", "Error:caldata value missing:far" }, warnings);
            Assert.Equal(3, models.Length);
            // A bare number is expected to be read in mI (200 mI = 5080 um), and "2mm" as 2000 um.
            Assert.Equal(200 * 25.4, models[0].RangeFar.ToDbl(), 6);
            Assert.Equal(21, models[0].PntsFar);
            Assert.Equal(2000, models[1].RangeNear.ToDbl(), 6);
            Assert.Equal("C", models[2].name);
        }

        [Theory]
        [InlineData("NEAT", "neat=0")]
        [InlineData("AIR", "air=0")]
        [InlineData("NEWPORT", "newport=0")]
        public void FactoryCalibrationStepsTheStageAndNormalisesToThePeak(string type, string stage)
        {
            using (BenchWindow b = new BenchWindow("microDMS f1|dms=0", "Welralor stage f1|" + stage))
            {
                b.Channel(1, "microDMS f1");
                b.Run();
                clsDMSv2 dms = b.W.mainLoop.dmsA[0];
                // 50 mI with 5 near points and no far side: the run must report its start.
                Assert.Contains("Start Calibration", Calibrate(b, "Welralor stage f1", type, "50 mI", 5, "0", 0));

                CalPnt[] p = dms.CalTables[0].Pnts;
                Assert.Equal(5, p.Length);
                // 50 mI is 1270 um, so 5 points sit at 0, 317.5, 635, 952.5 and 1270 um; 2 um of
                // slack covers the stage's step and encoder rounding.
                for (int i = 0; i < 5; i++) Assert.InRange(p[i].Distance.ToDbl(), 317.5 * i - 2, 317.5 * i + 2);   // 0 to 50 mI
                Assert.Equal(1.0, p.Max(x => x.signal), 6);                        // normalised to the peak (a float)
                Assert.True(p.Zip(p.Skip(1), (a, c) => c.signal > a.signal).All(up => up));   // rising with the distance
                Assert.Equal(5, dms.CalNew.Confirm.Length);
                Assert.InRange(dms.CalNew.Confirm[4].Distance.ToDbl(), 1268, 1272);
                // Each of the first four confirm readings must land within 150 um of where the
                // stage was.
                Assert.All(dms.CalNew.Confirm.Take(4), c => Assert.InRange(c.DistError.ToDbl(), -150, 150));   // the last is the peak
                Assert.Equal("Point Count:5", b.Get<Label>("lblPntCnt", "tabFactoryCal").Text);
                Assert.Equal(5, b.Get<ChartSync1>("chtConfirm").Series[0].Points.Count);
            }
        }

        [Fact]
        public void OnePointASideIsTakenAtZeroAndTheFarRangeAndACopyBeforeAnyTableIsRefused()
        {
            using (BenchWindow b = new BenchWindow("microDMS f3|dms=0", "Welralor stage f3|newport=0"))
            {
                b.Channel(1, "microDMS f3");
                b.Run();
                clsDMSv2 dms = b.W.mainLoop.dmsA[0];
                // The factory tab takes the running sensor only after a few UI cycles, so the test
                // waits for it.
                Assert.True(BenchWindow.Pump(() => clsFactoryCal.dmsRef == dms));        // the tab shows the sensor
                // This call comes before any factory table exists; the test only expects it to
                // return without failing.
                clsFactoryCal.SaveCalConfirmToClipBoard();                             // no factory table yet: nothing copied
                Calibrate(b, "Welralor stage f3", "NEWPORT", "30 mI", 1, "80 mI", 1);
                double[] at = dms.CalTables[0].Pnts.Select(p => p.Distance.ToDbl()).ToArray();
                Assert.Equal(2, at.Length);
                // With one point a side, the near point is taken at 0, not at the near range, and
                // the far point at 80 mI (2032 um).
                Assert.InRange(at[0], -2, 2);
                Assert.InRange(at[1], 2032 - 2, 2032 + 2);                              // 80 mI
            }
        }

        [Fact]
        public void AdminCopyLabelsTheShownUnitAndDeleteLeavesTheNewRow()
        {
            using (BenchWindow b = new BenchWindow("Welralor DMS a3|dms=0,packet"))
            {
                DataGridView grid = AdminGrid(b, "Welralor DMS a3");
                b.Get<ComboBox>("cmbUOM", "tabAdminCal").SelectedIndex = 1;             // mm
                // The copy covers every slot of the sensor, in the unit chosen just above.
                b.Click("btnSaveToClipBoard", "tabAdminCal");                           // every slot of the sensor
                string[] lines = Clipboard.GetText().Split(new[] { "\r\n" }, StringSplitOptions.None);
                CalTable slot1 = b.W.mainLoop.dmsA[0].CalTables[1];
                // Each copied table starts with a "Serial" line, and only two slots hold points.
                Assert.Equal(2, lines.Count(l => l.StartsWith("Serial")));              // the two tables with points
                Assert.Equal("UOM\tmm", lines[4]);
                Assert.Equal(slot1.Pnts[5].Distance.ToDbl() / 1000, double.Parse(lines[7 + 5].Split('\t')[0]), 9);

                Clipboard.SetText("before");
                // Copying an empty slot must leave the clipboard as it was.
                b.W.adminCal.SaveCalToClipBoard(5);                                     // an empty slot: nothing to copy
                Assert.Equal("before", Clipboard.GetText());

                b.Get<CheckBox>("chkEditEnabled", "tabAdminCal").Checked = true;
                int rows = grid.Rows.Count;
                // Selecting the grid's new-row line makes Delete a no-op, so the row count stays
                // the same.
                grid.CurrentCell = grid.Rows[grid.NewRowIndex].Cells[0];
                b.Click("btnDeleteRow", "tabAdminCal");
                Assert.Equal(rows, grid.Rows.Count);
            }
        }

        [Fact]
        public void AdminTableEditedAndSavedToSensorIsReadBackNextRun()
        {
            using (BenchWindow b = new BenchWindow("Welralor DMS a1|dms=0,packet"))
            {
                DataGridView grid = AdminGrid(b, "Welralor DMS a1");
                b.Get<CheckBox>("chkEditEnabled", "tabAdminCal").Checked = true;
                ((System.Data.DataTable)grid.DataSource).Rows[3]["Signal"] = 0.5;
                // The edited rows of the shown table are saved into slot 2 under a new name.
                b.Get<NumericUpDown>("numSlot", "tabAdminCal").Value = 2;
                b.Get<TextBox>("txtDesc", "tabAdminCal").Text = "edited";
                b.Get<CheckBox>("chkSaveToSensor", "tabAdminCal").Checked = true;                 // returns once written
                Assert.Equal("Save To Sensor", b.Get<CheckBox>("chkSaveToSensor", "tabAdminCal").Text);

                // Stopping and running again makes the program read the tables back from the
                // sensor, so the check below sees what was written.
                b.Click("btnStop");
                Assert.True(b.State(clsMainLoop.E_MLstate.off));
                b.Run();
                CalTable read = b.W.mainLoop.dmsA[0].CalTables[2];
                Assert.Equal("edited", read.description.Trim());                    // 24 characters, space padded
                Assert.Equal(0.5, read.Pnts[3].signal, 6);
                // The saved slot keeps the point count of the table it was edited from.
                Assert.Equal(b.W.mainLoop.dmsA[0].CalTables[1].Pnts.Length, read.Pnts.Length);
            }
        }

        [Fact]
        public void AdminTableShownInAnotherUnit()
        {
            using (BenchWindow b = new BenchWindow("microDMS a2|dms=0"))
            {
                DataGridView grid = AdminGrid(b, "microDMS a2");
                CalTable active = b.W.mainLoop.dmsA[0].CalTables[1];
                b.Get<ComboBox>("cmbUOM", "tabAdminCal").SelectedIndex = 1;         // mm
                System.Data.DataTable dt = (System.Data.DataTable)grid.DataSource;
                // The grid and the chart must both show point 5 in mm.
                Assert.Equal(active.Pnts[5].Distance.ToDbl() / 1000, (double)dt.Rows[5]["Distance"], 9);
                Assert.Equal(active.Pnts[5].Distance.ToDbl() / 1000, b.Get<ChartSync1>("chtDMScal", "tabAdminCal").Series["Cal"].Points[5].XValue, 9);
            }
        }

        [Fact]
        public void FactoryCalibrationRefusesBadPointsAndRanges()
        {
            using (BenchWindow b = new BenchWindow("microDMS f2|dms=0"))
            {
                b.Channel(1, "microDMS f2");
                b.Run();
                // One near point with no far side is refused.
                Assert.Equal("Point count must be between 2 - 255", Start(b, "50 mI", 1, "0", 0));
                Assert.Equal("Far side must be >= Near side", Start(b, "50 mI", 5, "30 mI", 3));
                // 5 inch is past the maximum range on either side.
                Assert.Equal("Max Range exceeded", Start(b, "5 inch", 5, "0", 0));
                Assert.Equal("Max Range exceeded", Start(b, "3 inch", 5, "5 inch", 3));
            }
        }

        [Fact]
        public void StagesThatDoNotAnswerAreNotTakenAsHomedMovedOrRead()
        {
            // The peer never answers, yet Init still succeeds.
            Stage air = Stage.GetSubObj("AIR");                            // an AIR stage that is switched off
            Assert.True(air.Init(Controller("air x", cmd => null)));
            bool ok = true;
            Assert.Equal(new[] { "stage did not respond (H1)" }, BenchWindow.MessageBoxes(() => ok = air.Home(false)));
            Assert.False(ok);
            Assert.Equal(new[] { "stage did not respond" }, BenchWindow.MessageBoxes(() => ok = air.GotoDist(500, clsUOM.E_UOM.mI)));
            Assert.False(ok);
            // A failed move must not change the reported position.
            Assert.Equal(0, air.ReadMils());                                 // still where it was

            Stage neat = Stage.GetSubObj("NEAT");                          // answers its setup, not the position
            // Every command except RE is answered with the prompt, and RE gets text that is not an
            // encoder count.
            Assert.True(neat.Init(Controller("neat x", cmd => cmd.StartsWith("RE") ? "busy\r" : "*")));
            Assert.True(double.IsNaN(neat.ReadMils()));

            Stage newport = Stage.GetSubObj("NEWPORT");                    // a short status, an error for the position
            // "1TS00003" is one hex digit short of the 6 after "1TS", so Init must fail.
            Assert.False(newport.Init(Controller("newport x", cmd => cmd.StartsWith("1TS") ? "1TS00003\r\n" : "1TP?\r\n")));
            Assert.True(double.IsNaN(newport.ReadMils()));
        }

        /// <summary>
        /// a stage controller behind a USB serial adapter: each command line ('\r') answered with answer(line), null: nothing
        /// </summary>
        private static ComConnectV1 Controller(string name, Func<string, string> answer)
        {
            // Port 0 lets the system choose a free port, which is read back below for
            // FTDI_DEVICES.
            System.Net.Sockets.TcpListener peer = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            peer.Start();
            new System.Threading.Thread(() =>
            {
                using (System.Net.Sockets.TcpClient c = peer.AcceptTcpClient())
                {
                    System.Net.Sockets.NetworkStream io = c.GetStream();
                    string line = "";
                    for (int b; (b = io.ReadByte()) >= 0;)
                    {
                        // A CR ends a command and LF bytes are dropped, so the answer gets the
                        // command without its line end.
                        if (b != '\r') { if (b != '\n') line += (char)b; continue; }
                        // A null answer sends nothing, and the stage class is left to time out.
                        byte[] reply = System.Text.Encoding.ASCII.GetBytes(answer(line) ?? "");
                        io.Write(reply, 0, reply.Length);
                        line = "";
                    }
                }
                // Only one connection is served; the listener stops once the stage class closes
                // it.
                peer.Stop();
            }) { IsBackground = true }.Start();
            Environment.SetEnvironmentVariable("FTDI_DEVICES", name + "=127.0.0.1:" + ((System.Net.IPEndPoint)peer.LocalEndpoint).Port);
            return new ComConnectV1 { comType = ComV1.eComTypes.FTDI, Name = "USB: " + name, ShortName = name, ConnectString = name };
        }

        /// <summary>
        /// a factory calibration of the running channel 1 on the stage, started as a user does; the message boxes answered
        /// </summary>
        private static string[] Calibrate(BenchWindow b, string stage, string type, string near, int nearPoints, string far, int farPoints)
        {
            ComboSync1 com = b.Get<ComboSync1>("cmbStageCom");
            com.SelectedIndex = com.FindStringExact("USB: " + stage);
            ComboBox types = b.Get<ComboBox>("cmbStageType");
            types.SelectedIndex = types.FindStringExact(type);
            b.Get<TextBox>("txtMaxRangeN").Text = near;
            b.Get<NumericUpDown>("numPntCntN").Value = nearPoints;
            b.Get<TextBox>("txtMaxRangeF").Text = far;
            b.Get<NumericUpDown>("numPntCntF").Value = farPoints;
            // A delay of 0 keeps the run short.
            b.Get<NumericUpDown>("numDelay").Value = 0;
            // The thread before the click is kept, so the wait below ends only on a new run that
            // has finished, not on an older one.
            System.Threading.Thread before = clsFactoryCal.Tdata.T;
            b.Click("btnFcalStart");
            return BenchWindow.PumpAnsweringOK(() => clsFactoryCal.Tdata.T != before &&
                !clsFactoryCal.Tdata.T.IsAlive && clsFactoryCal.Tdata.Tstate == TagX.E_procState.Off);
        }

        /// <summary>
        /// the Admin Cal grid once the sensor runs on channel 1 and its table is shown
        /// </summary>
        private static DataGridView AdminGrid(BenchWindow b, string sensor)
        {
            b.Channel(1, sensor);
            b.Run();
            DataGridView grid = b.Get<DataGridView>("dgvCal", "tabAdminCal");
            Assert.True(BenchWindow.Pump(() => grid.DataSource != null));
            return grid;
        }

        private static string Start(BenchWindow b, string near, int nearPoints, string far, int farPoints)
        {
            b.Get<TextBox>("txtMaxRangeN").Text = near;
            b.Get<NumericUpDown>("numPntCntN").Value = nearPoints;
            b.Get<TextBox>("txtMaxRangeF").Text = far;
            b.Get<NumericUpDown>("numPntCntF").Value = farPoints;
            // The fields must be idle and enabled again after the previous refusal before the next
            // Start is clicked.
            Assert.True(BenchWindow.Pump(() => clsFactoryCal.Tdata.Tstate == TagX.E_procState.Off && b.Get<TextBox>("txtMaxRangeN").Enabled
                && b.Get<TextBox>("txtMaxRangeF").Enabled && b.Get<NumericUpDown>("numPntCntF").Enabled));
            b.Click("btnFcalStart");
            // Each refusal shows one message box, whose text is returned once it is closed.
            return BenchWindow.CloseMessageBox();
        }

        private static CalTable Table(int points, string description, uint gain, int slot)
        {
            // For three points the distances are 0, 25.4 and 50.8 um, and the other two values
            // rise with i, so each point differs from the others.
            CalTable cal = new CalTable { description = description, calGain = gain, slot = slot };
            for (int i = 0; i < points; i++)
                cal.AddPnt(new clsUOM.DistUOM(25.4 * i, clsUOM.E_UOM.micron), 0.1 + 0.2 * i, (uint)(50 + i));
            return cal;
        }
    }
}
