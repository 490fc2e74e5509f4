// Stand-in for the Rigol DS2072 oscilloscope (70 MHz, 2 channels, 8 bit) as the host drives it
// (src/Equip/Scopes/Rigol_DS2072.cs over src/SelleLin/Scope.cs): the commands, the bench wiring and the acquisition
// are in ScopeRigol.cs; this model's differences:
//   *IDN?        "RIGOL TECHNOLOGIES,DS2072,DS2A1001000NN,00.01.01.00.02"   (NN: the device's start number)
//   numbers      "0.000000e+00" (7 significant digits), e.g. :CHAN1:SCAL? -> "1.000000e+00"
//   sources      :TRIG:EDGE:SOUR? and :MEAS:SOUR? answer "CH1"/"CH2", what the host compares with (a real DS2072
//                answers "CHAN1"/"CHAN2")
//   screen       14 div x 100 points (1400); 25 codes/div, the code RISES with the voltage:
//                code = 125 + 25 * (v + offset) / (V/div), clipped to 0..255; the host: v = (code - 125) * V/div / 25 - offset
//   :WAV:DATA?   "#9000001399" and the screen's first 1399 codes: 1410 bytes, what the host reads (it skips 12 bytes,
//                the 11-byte header and the first code). A real DS2072 sends "#9000001400", 1400 codes and '\n'.
//   :WAV:STAT?   "IDLE,1400", or "READ,1400" after :WAV:BEG
//   ranges       5 ns .. 1000 s/div; 500 uV .. 10 V/div; offset +-2 V up to 50 mV/div, +-10 V to 200 mV/div, +-20 V to
//                2 V/div, else +-100 V; trigger level within 5 div of the screen centre
// Options: none.
namespace DeviceSim
{
    public sealed class ScopeDS2072 : ScopeRigol
    {
        public ScopeDS2072(DeviceSpec spec, int number) : base(spec, number)
        {
            Idn = "RIGOL TECHNOLOGIES,DS2072,DS2A" + (100100000 + number) + ",00.01.01.00.02";
            Num = "0.000000e+00";
            Divs = 14;
            PointsPerDiv = 100;
            SentPoints = 1399;
            HeaderDigits = 9;
            Inverted = false;
            SdivMin = 5e-9;
            SdivMax = 1000;
            VdivMin = 0.0005;
            VdivMax = 10;
            TrigDivs = 5;
        }

        protected override double OffsetLimit(double vdiv)
        {
            if (vdiv <= 0.05) return 2;
            if (vdiv <= 0.2) return 10;
            if (vdiv <= 2) return 20;
            return 100;
        }
    }
}
