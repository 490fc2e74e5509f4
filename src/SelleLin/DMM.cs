/*
 * Picks a meter driver by type name or enum and holds the connection and port that each driver's
 * Init and GetVoltMeter use. Unknown or unparseable type names give null.
 */
using System;

namespace SelleLin
{
    public abstract class DMM
    {
        public ComConnectV1 ComCon;
        public ComV1 Com;

        public enum E_DMMtype
        {
            K2700
        }

        public abstract bool Init(ComConnectV1 comCon);
        public abstract double GetVoltMeter(int ch);

        public bool Init()
        {
            return Init(ComCon);
        }

        /// <summary>
        /// Name matching is case-sensitive, so "k2700" returns null.
        /// </summary>
        public static DMM GetSubObj(String strDMMtype)
        {
            E_DMMtype edmm;
            if (!Enum.TryParse(strDMMtype, out edmm)) return null;
            return GetSubObj(edmm);
        }

        public static DMM GetSubObj(E_DMMtype dmmType)
        {
            switch (dmmType)
            {
                case E_DMMtype.K2700: return new Keithley_2700();
            }
            return null;
        }

        public bool SuppressErrors = false;
    }
}
