// Stand-in for the Rigol DS1102E oscilloscope (100 MHz, 2 channels, 8 bit) as the host drives it
// (src/SelleLin/Rigol_DS1102E.cs over src/SelleLin/Scope.cs): the commands, the bench wiring and the acquisition are
// in ScopeRigol.cs; this model's differences:
//   *IDN?        "Rigol Technologies,DS1102E,DS1EB1001000NN,00.04.01.00.02"   (NN: the device's start number)
//   numbers      "0.000e+00" (4 significant digits), e.g. :TIM:SCAL? -> "1.000e-03", :MEAS:FREQ? -> "1.000e+03"
//   screen       12 div x 50 points (600); 25 codes/div, the code FALLS as the voltage rises:
//                code = 125 - 25 * (v + offset) / (V/div), clipped to 0..255; the host: v = (125 - code) * V/div / 25 - offset
//   :WAV:DATA?   "#800000590" and the screen's first 590 codes: 600 bytes, what the host reads (it skips the 10-byte
//                header). A real DS1102E sends "#800000600", 600 codes and '\n' (611 bytes).
//   ranges       2 ns .. 50 s/div; 2 mV .. 10 V/div; offset +-2 V below 250 mV/div, else +-40 V; trigger level
//                within 6 div of the screen centre
// Options: none.
namespace DeviceSim
{
    public sealed class ScopeDS1102E : ScopeRigol
    {
        public ScopeDS1102E(DeviceSpec spec, int number) : base(spec, number)
        {
            Idn = "Rigol Technologies,DS1102E,DS1EB" + (100100000 + number) + ",00.04.01.00.02";
            Num = "0.000e+00";
            Divs = 12;
            PointsPerDiv = 50;
            SentPoints = 590;
            HeaderDigits = 8;
            Inverted = true;
            SdivMin = 2e-9;
            SdivMax = 50;
            VdivMin = 0.002;
            VdivMax = 10;
            TrigDivs = 6;
        }

        protected override double OffsetLimit(double vdiv)
        {
            return vdiv < 0.25 ? 2 : 40;
        }
    }
}
