/*
 * Abstract base for signal generators. It holds the link objects, the values last read from the
 * instrument (Freq, Vpp, Offset) and the desired values (Wr_*), which subclasses fill through the
 * abstract get, set, Sync and full read/write methods. Helper methods turn text box input into
 * desired values. Static GetSubObj creates a subclass from a type name, such as one picked in a
 * combo box.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace SelleLin
{
    public abstract class SigGen 
    {
        //interface for
        //object properties
        public ComConnectV1 ComCon;
        public ComV1 Com;

        //org value read from instrument 
        public double Freq = 100;
        public double Vpp = 1;
        public double Offset = 0;
        public bool OutEnabled = false;

        //desired values
        public double Wr_Freq = 100;
        public double Wr_Vpp = 1; 
        public double Wr_Offset = 0;

        //val application started flag
        public bool Val_Init = false; 
        public enum E_sigGenType { DG1022, BK4084 }//these are strings in combo box

        /// <summary>
        /// Derived from the cached read values: Vpp 1 and Offset 0 give Max 0.5 and Min -0.5.
        /// </summary>
        public double Max { get {return Vpp / 2 + Offset;}}
        public double Min { get { return Offset - Vpp / 2; } }
        
        //interface imp
        public abstract bool Init(ComConnectV1 comCon);
        public abstract double Freq_get();
        public abstract double Freq_set(double freq);
        public abstract double Vpp_get();
        public abstract double Vpp_set(double vpp);
        public abstract double Offset_get();
        public abstract double Offset_set(double offset);
        public abstract int Sync();//-1:fail,0:tx>Freq+Vpp+Offs=Wr_XXX,1:sync Wrxx to Freq,Vpp,Offset
        public abstract void Full_Read();
        public abstract void Full_Write(double freq, double vpp, double offs);

        //physical attribute member functions
        public bool Init()
        {
            return Init(ComCon);
        }
        public bool SetWrMinMax(TextBox txtMin, TextBox txtMax)
        {
            bool rtn = true;
            double min = double.NaN;
            double max = double.NaN;
            // These parses use the current culture, while the subclass getters parse with the
            // invariant culture.
            if (!double.TryParse(txtMin.Text, out min)) min = double.NaN;
            if (!double.TryParse(txtMax.Text, out max)) max = double.NaN;
            // Missing bounds default to 1 and -1, bounds are clamped to ±9, and min is forced
            // below max by 0.1. Any one of these corrections makes the result false.
            if (double.IsNaN(max)) { max = 1; rtn = false; }
            if (double.IsNaN(min)) { min = -1; rtn = false; }

            if (max > 9) { max= 9; rtn = false; }
            if (min < -9) { min = -9; rtn = false; }
            if (min >= max) { min = max - .1; rtn = false; }

            // After any correction the corrected bounds are dropped, and both boxes are refilled
            // from the cached instrument values. For example, Vpp 2 and Offset 1 give 0 and 2, so
            // the desired values match what was read.
            if (!rtn)
            {
                min = Offset - (Vpp/2);
                max = (Vpp/2) + Offset;
                txtMin.Text = min.ToString();
                txtMax.Text = max.ToString();
            }
            // Worked example: min -1 and max 9 give Wr_Vpp 10 and Wr_Offset 4.
            this.Wr_Vpp = (max - min);


            this.Wr_Offset = (max + min)/2;//centered on 0: -1 to 9 = 4V Rtn works
            return rtn;
        }
       
        public bool SetWrFreq(TextBox txtFreq)
        {
            bool rtn = true; 
            double freq = double.NaN;
            double.TryParse(txtFreq.Text, out freq);

            // Accepted range is 10 Hz to about 5 MHz. A failed parse leaves 0, which falls below
            // 10 and is rejected. Rejected input becomes 1000 and is written back to the box.
            if (freq < 10 || freq > 5.0000001E6) freq = double.NaN;

            if (double.IsNaN(freq))
            {
                rtn = false;
                freq = 1000;
                txtFreq.Text = freq.ToString();
            }

            this.Wr_Freq = freq;
            return rtn;
        }

        //statics
        public static SigGen GetSubObj(string strSigGenType)
        {
            E_sigGenType sigGenType;
            // This TryParse overload is case-sensitive, and names that match no member return
            // null.
            if (Enum.TryParse<E_sigGenType>(strSigGenType, out sigGenType))
                return GetSubObj(sigGenType);
            else
                return null;
        }

        public static SigGen GetSubObj(E_sigGenType sigGenType)
        {
            // Callers must handle null, which is returned for every type except DG1022.
            switch (sigGenType)
            {
                case E_sigGenType.DG1022: return new Rigol_DG1022();
                case E_sigGenType.BK4084: return null;

                default: return null;
            }
        }


    }
}
