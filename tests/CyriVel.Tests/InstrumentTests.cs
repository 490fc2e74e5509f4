/*
 * Drives the bench instrument classes against device simulators. xUnit builds a new instance per
 * test and Dispose stops the simulators, so each test gets a fresh set. The constructor starts
 * four simulators, publishes their loopback ports through the VISA_RESOURCES and FTDI_DEVICES
 * environment variables and runs the VISA scan, so Port can resolve names from the scan list or as
 * FTDI connections. The tests check settings read back after writes, behaviour under a
 * decimal-comma culture, refusal of bad input and the chart trace drawn from a capture. The last
 * test covers PgeoData.Line's two-point arithmetic.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using SelleLin;
using Xunit;

namespace CyriVel.Tests
{
    /// <summary>
    /// The bench instruments as a caller drives them: made by GetSubObj, opened with Init on a port (the Keithley and the
    /// DS1102E on a USB serial adapter, the DS2072 and the DG1022 over VISA, as the VISA scan lists them). The generator's output
    /// (1 kHz, 2 Vpp, 0.5 V offset) is wired to the scopes' CH1 and the DMM's channel 101.
    /// </summary>
    public class InstrumentTests : IDisposable
    {
        /// <summary>
        /// Full port names as the scan lists them; their first 6 characters are the "VISA: "
        /// prefix, which is cut off where the resource names are published.
        /// </summary>
        private const string Gen = "VISA: USB0::0x1AB1::0x0588::DG1D0001::INSTR", Ds2072 = "VISA: USB0::0x1AB1::0x04B0::DS2A0001::INSTR";
        /// <summary>
        /// Simulator ports in start order: generator, DS2072, Keithley, DS1102E. The environment
        /// variables index them by that order.
        /// </summary>
        private readonly int[] ports;

        public InstrumentTests()
        {
            ports = new[] { "dg1022=0,on,freq=1000,vpp=2,offs=0.5", "ds2072=0", "k2700=0", "ds1102e=0" }.Select(DeviceSim.Bench.Start).ToArray();
            // Each entry maps a resource name to a loopback address and port; entries are
            // separated by ';'.
            Environment.SetEnvironmentVariable("VISA_RESOURCES", Gen.Substring(6) + "=127.0.0.1:" + ports[0] + ";" + Ds2072.Substring(6) + "=127.0.0.1:" + ports[1]);
            Environment.SetEnvironmentVariable("FTDI_DEVICES", "K2700 1=127.0.0.1:" + ports[2] + ";DS1102E 1=127.0.0.1:" + ports[3]);
            // The scan fills ComUtilV1.g_coms, which Port searches for the VISA names.
            ComUtilV1.FindComs_VISA();
        }

        public void Dispose()
        {
            foreach (int port in ports) DeviceSim.Bench.Stop(port);
        }

        /// <summary>
        /// A "USB: " name (5 characters) becomes a new FTDI connection whose connect string is the
        /// bare device name. Any other name must be in the scan list, and First throws if it is
        /// not.
        /// </summary>
        private static ComConnectV1 Port(string name)
        {
            if (name.StartsWith("USB: ")) return new ComConnectV1 { Name = name, ConnectString = name.Substring(5), comType = ComV1.eComTypes.FTDI };
            return ComUtilV1.g_coms.First(c => c.Name == name);
        }

        [Fact]
        public void GeneratorSettingsWrittenReadBack()
        {
            SigGen gen = SigGen.GetSubObj("DG1022");
            Assert.True(gen.Init(Port(Gen)));
            // MessageBoxes collects the text of every message box shown while the action runs, so
            // an empty result means the write raised no error.
            Assert.Empty(BenchWindow.MessageBoxes(() => gen.Full_Write(2500, 3, -0.25)));
            Assert.Equal(new[] { 2500, 3, -0.25 }, new[] { gen.Freq, gen.Vpp, gen.Offset });
            // Repeated under de-DE, where the decimal separator is a comma, to show that
            // fractional values still reach the generator and read back exactly.
            Assert.Empty(BenchWindow.MessageBoxes(() => InCommaCulture(() => gen.Full_Write(1000.5, 2.5, 0.25))));
            Assert.Equal(new[] { 1000.5, 2.5, 0.25 }, new[] { gen.Freq, gen.Vpp, gen.Offset });   // not 1000 or 1001, 25 V
        }

        [Fact]
        public void MultimeterReadsItsChannelAndRefusesOneNotOnTheCard()
        {
            DMM dmm = DMM.GetSubObj("K2700");
            Assert.True(dmm.Init(Port("USB: K2700 1")));
            // Channel numbers are mapped onto the card's 100 range: 1 reads 101 and 2 reads 102,
            // each to 3 decimal places.
            Assert.Equal(0.5, dmm.GetVoltMeter(1), 3);           // channel 101: the generator, DC mean = its offset
            Assert.Equal(0.0, dmm.GetVoltMeter(2), 3);           // channel 102: nothing wired
            Assert.Empty(BenchWindow.MessageBoxes(() => Assert.Equal(0.0, dmm.GetVoltMeter(10), 3)));   // 110, not 1010
            double v = 1;
            // Channel 25 is refused with one message box, and the reading of 0 replaces the preset
            // 1. The next read shows the meter still answers after the refusal.
            Assert.Equal(new[] { "error: channel not available" }, BenchWindow.MessageBoxes(() => v = dmm.GetVoltMeter(25)));
            Assert.Equal(0.0, v);
            Assert.Equal(0.5, dmm.GetVoltMeter(1), 3);
        }

        [Fact]
        public void Ds1102eCaptureDrawnInTheChart()
        {
            Capture(Scope.GetSubObj("Rigol_1102E"), Port("USB: DS1102E 1"), 590);
        }

        [Fact]
        public void Ds2072CaptureDrawnInTheChart()
        {
            // GetSubObj takes either the type name as a string or the E_scopeType value.
            Capture(Scope.GetSubObj(Scope.E_scopeType.Rigol_2072), Port(Ds2072), 1398);
        }

        /// <summary>
        /// code run as on a PC whose numbers have a decimal comma
        /// </summary>
        private static void InCommaCulture(Action code)
        {
            // The thread's culture is saved and restored in finally, so a failing action cannot
            // leave later code formatting numbers with a comma.
            System.Globalization.CultureInfo was = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try { code(); }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = was; }
        }

        /// <summary>
        /// Opens the scope and writes a full CH1 setup under the comma culture: DC coupling, Sdiv
        /// 0.0005, Vdiv 0.5, offset -0.5, trigger level 0.2. It reads each setting back, checks the
        /// measured 1000 frequency and 2 Vpp, then inspects the "Scope" series drawn into the
        /// chart.
        /// </summary>
        private static void Capture(Scope scope, ComConnectV1 port, int points)
        {
            Assert.True(scope.Init(port));
            uconChart chart = new uconChart();
            Assert.Empty(BenchWindow.MessageBoxes(() => InCommaCulture(() => scope.Full_Write(Scope.E_CH.CH1, Scope.E_coupling.DC, 0.0005, 0.5, -0.5, 0.2, chart))));
            Assert.Equal(Scope.E_coupling.DC, scope.Coupling[0]);
            Assert.Equal(new[] { 0.0005, 0.5, -0.5, 0.2 }, new[] { scope.Sdiv, scope.Vdiv[0], scope.Offset[0], scope.TrigLvl });
            Assert.Equal(1000, scope.Meas_Freq, 0);
            Assert.Equal(2, scope.Meas_Vpp, 1);

            // The chart is found by the name "chart" among uconChart's child controls, searching
            // nested ones too.
            Series trace = ((Chart)chart.Controls.Find("chart", true)[0]).Series["Scope"];
            Assert.Equal(points, trace.Points.Count);
            // The second point lies one sample spacing, Sdelta, along the x axis.
            Assert.Equal(scope.Sdelta, trace.Points[1].XValue);
            // The peak is 0.5 + 2 / 2 = 1.5 and the trough is 0.5 - 2 / 2 = -0.5, each checked to
            // one decimal place.
            Assert.Equal(1.5, trace.Points.Max(p => p.YValues[0]), 1);    // the generator's 2 Vpp around 0.5 V
            Assert.Equal(-0.5, trace.Points.Min(p => p.YValues[0]), 1);
        }

        [Fact]
        public void Channel2IsSetAndCapturedApartFromChannel1()
        {
            // Both scope types run the same steps, the DS1102E over its FTDI port and the DS2072
            // over VISA.
            foreach (Tuple<Scope, ComConnectV1> s in new[] { Tuple.Create(Scope.GetSubObj("Rigol_1102E"), Port("USB: DS1102E 1")),
                Tuple.Create(Scope.GetSubObj("Rigol_2072"), Port(Ds2072)) })
            {
                Scope scope = s.Item1;
                Assert.True(scope.Init(s.Item2));
                Assert.Empty(BenchWindow.MessageBoxes(() =>
                {
                    scope.Vdiv_set(Scope.E_CH.CH1, 0.5);
                    scope.Vdiv_set(Scope.E_CH.CH2, 0.5);                         // the same scale on the other channel
                    scope.Offset_set(Scope.E_CH.CH2, 0.2);
                    scope.Wav(Scope.E_CH.CH2);
                }));
                // Setting CH2 must leave CH1's scale intact. Offset is indexed from 0, so
                // Offset[1] belongs to CH2.
                Assert.Equal(new[] { 0.5, 0.5 }, new[] { scope.Vdiv_get(Scope.E_CH.CH1), scope.Vdiv_get(Scope.E_CH.CH2) });
                Assert.Equal(0.2, scope.Offset[1]);
                // Wav(CH2) took its samples from CH2, which has no input, so every value is near
                // 0.
                Assert.All(scope.data, v => Assert.Equal(0, v, 1));               // CH2: nothing wired
            }
        }

        [Fact]
        public void InitRefusesAPortWithNothingOrAnotherInstrumentBehind()
        {
            // A COM port name with no device behind it; every Init must return false.
            ComConnectV1 none = new ComConnectV1 { Name = "COM: /dev/ttyUSB89", ConnectString = "/dev/ttyUSB89" };
            Assert.False(Scope.GetSubObj("Rigol_1102E").Init(none));
            Assert.False(Scope.GetSubObj("Rigol_2072").Init(none));
            Assert.False(SigGen.GetSubObj("DG1022").Init(none));
            Assert.False(DMM.GetSubObj("K2700").Init(none));

            // A live port with the wrong instrument behind it is refused as well; the DMM also
            // reports this with one message box.
            Assert.False(Scope.GetSubObj("Rigol_1102E").Init(Port("USB: K2700 1")));
            bool ok = true;
            string[] boxes = BenchWindow.MessageBoxes(() => ok = DMM.GetSubObj("K2700").Init(Port("USB: DS1102E 1")));
            Assert.False(ok);
            Assert.StartsWith("Keithley not found", boxes.Single());
        }

        [Fact]
        public void GeneratorWriteValuesCheckedAndCorrected()
        {
            SigGen gen = SigGen.GetSubObj(SigGen.E_sigGenType.DG1022);      // as read: 1 Vpp, 0 V offset
            TextBox min = new TextBox { Text = "-1" }, max = new TextBox { Text = "3" };
            // Limits -1 and 3 give Wr_Vpp = 3 - (-1) = 4 and Wr_Offset = (3 + -1) / 2 = 1.
            Assert.True(gen.SetWrMinMax(min, max));
            Assert.Equal(new[] { 4.0, 1.0 }, new[] { gen.Wr_Vpp, gen.Wr_Offset });
            max.Text = "12";                                        // past 9 V: refused, the generator's range shown
            Assert.False(gen.SetWrMinMax(min, max));
            // On refusal the boxes are rewritten from the generator's current 1 Vpp at 0 offset, 0
            // ± 0.5, and the write values fall back to the same.
            Assert.Equal(new[] { "-0.5", "0.5" }, new[] { min.Text, max.Text });
            Assert.Equal(new[] { 1.0, 0.0 }, new[] { gen.Wr_Vpp, gen.Wr_Offset });
            min.Text = "2"; max.Text = "1";                         // min not below max
            Assert.False(gen.SetWrMinMax(min, max));
            min.Text = "low"; max.Text = "3";                       // not a number: refused, not taken as 0
            Assert.False(gen.SetWrMinMax(min, max));
            Assert.Equal(new[] { "-0.5", "0.5" }, new[] { min.Text, max.Text });

            TextBox freq = new TextBox { Text = "2000" };
            Assert.True(gen.SetWrFreq(freq));
            Assert.Equal(2000, gen.Wr_Freq);
            freq.Text = "5";                                        // under 10 Hz: 1 kHz instead
            // A refused frequency returns false but still writes 1000 into both the text box and
            // Wr_Freq.
            Assert.False(gen.SetWrFreq(freq));
            Assert.Equal("1000", freq.Text);
            Assert.Equal(1000, gen.Wr_Freq);
            // An unknown type name gives null rather than throwing.
            Assert.Null(SigGen.GetSubObj("BK4084"));
        }

        [Fact]
        public void ScopeComparesWithinAPercentOfTheFirstAndNamesChannels()
        {
            Scope scope = Scope.GetSubObj("Rigol_2072");
            // The default tolerance is 1 percent of the first value: 101 is within 100 ± 1 and
            // 101.5 is not. A third argument of 2 widens the tolerance to 2 percent.
            Assert.True(scope.CompApprox(100, 101));
            Assert.False(scope.CompApprox(100, 101.5));
            Assert.True(scope.CompApprox(100, 101.5, 2));
            // At zero the tolerance is zero too, so only an exact 0 matches.
            Assert.True(scope.CompApprox(0, 0));
            Assert.False(scope.CompApprox(0, 0.001));
            Assert.False(scope.CompApprox(-0.5, -0.2));                 // a negative setting not applied

            // Channel names come back as "CHANn". Parsing ignores case and surrounding spaces and
            // also accepts "CHn". Anything unknown, such as channel 3 or number 0, maps to
            // NoChange, whose name is the empty string.
            Assert.Equal("CHAN2", scope.chTostr(Scope.E_CH.CH2));
            Assert.Equal("", scope.chTostr(Scope.E_CH.NoChange));
            Assert.Equal(Scope.E_CH.CH1, scope.strToch(" chan1 "));
            Assert.Equal(Scope.E_CH.CH2, scope.strToch("CH2"));
            Assert.Equal(Scope.E_CH.NoChange, scope.strToch("CH3"));
            Assert.Equal(2, scope.chToInt(Scope.E_CH.CH2));
            Assert.Equal(Scope.E_CH.CH1, scope.intToch(1));
            Assert.Equal(Scope.E_CH.NoChange, scope.intToch(0));
            Assert.Null(Scope.GetSubObj("Rigol_9999"));
        }

        [Fact]
        public void LineThroughTwoPointsGivesDistanceAndSignal()
        {
            PgeoData.Line line = new PgeoData.Line();
            // The two points give Mslope = (10 - 50) / (300 - 100) = -0.2 and Boffset = 50 - (-0.2
            // × 100) = 70.
            line.XYload(new PgeoData.XYpnt { dist = 100, Y = 50 }, new PgeoData.XYpnt { dist = 300, Y = 10 });
            Assert.Equal(-0.2, line.Mslope, 12);
            Assert.Equal(70, line.Boffset, 12);
            // DistCalc inverts Y = Mslope × dist + Boffset: (30 - 70) / -0.2 = 200. Ycalc maps 200
            // back to -0.2 × 200 + 70 = 30, and the point DistCalc returns keeps the requested Y
            // exactly.
            Assert.Equal(200, line.DistCalc(30).dist, 9);
            Assert.Equal(30, line.Ycalc(200).Y, 9);
            Assert.Equal(30, line.DistCalc(30).Y);
        }
    }
}
