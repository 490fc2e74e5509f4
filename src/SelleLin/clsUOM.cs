/*
 * Converts distances between micron, mm, milli-inch and inch, and carries a distance together with
 * its unit. UOMconvert is the single conversion table, and every unit-aware DistUOM member goes
 * through it. DistUOMstr splits typed text into a number and a unit, and UOMstrEnum matches the
 * unit text. UOMenumStr, the combo-index helpers and UOMcomboToEnum turn a unit into display text
 * or a list position and back. The combo helpers use the positions micron=0, mm=1, mI=2, inch=3.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace SelleLin
{
    public static class clsUOM
    {
        #region ----< UOMconvert >----
         /// <summary>
        /// Convert a distance in micron to the target uom.
        /// </summary>
        /// <param name="dist"></param>
        /// <param name="t_uom"></param>
        /// <returns></returns>
        public static double UOMconvert(double dist, clsUOM.E_UOM t_uom)
        {
            // Distances with no stated unit are treated as micron, so this overload only chooses
            // the target unit.
            return UOMconvert(dist, clsUOM.E_UOM.micron, t_uom);
        }
        /// <summary>
        /// Convert uom.  If the units are not known, then 0 is returned.
        /// </summary>
        /// <param name="dist"></param>
        /// <param name="s_uom"></param>
        /// <param name="t_uom"></param>
        /// <returns></returns>
        public static double UOMconvert(double dist, clsUOM.E_UOM s_uom, clsUOM.E_UOM t_uom)
        {
            // Returning the input unchanged for equal units keeps a same-unit conversion free of
            // rounding.
            if (s_uom == t_uom) return dist;

            // The outer switch picks the source unit and the inner switch picks the target. For
            // example, 2540 micron to mI is 2540 / 25.4 = 100, and 100 mI to mm is 100 * 0.0254 =
            // 2.54.
            switch (s_uom)
            {
                case clsUOM.E_UOM.micron:
                    switch (t_uom)
                    {
                        case clsUOM.E_UOM.micron: return dist; //micron
                        case clsUOM.E_UOM.mm: return dist / 1000.0;
                        case clsUOM.E_UOM.mI: return dist / 25.4;
                        case clsUOM.E_UOM.inch: return dist / 25400.0;
                    }
                    break;
                case clsUOM.E_UOM.mm:
                    switch (t_uom)
                    {
                        case clsUOM.E_UOM.micron: return dist * 1000.0;
                        case clsUOM.E_UOM.mm: return dist;
                        case clsUOM.E_UOM.mI: return dist / 0.0254;
                        case clsUOM.E_UOM.inch: return dist / 25.4;
                    }
                    break;
                case clsUOM.E_UOM.mI:
                    switch (t_uom)
                    {
                        case clsUOM.E_UOM.micron: return dist * 25.4;
                        case clsUOM.E_UOM.mm: return dist * 0.0254;
                        case clsUOM.E_UOM.mI: return dist; //mI
                        case clsUOM.E_UOM.inch: return dist / 1000.0;
                    }
                    break;
                case clsUOM.E_UOM.inch:
                    switch (t_uom)
                    {
                        case clsUOM.E_UOM.micron: return dist * 25400.0;
                        case clsUOM.E_UOM.mm: return dist * 25.4;
                        case clsUOM.E_UOM.mI: return dist * 1000.0;
                        case clsUOM.E_UOM.inch: return dist; //inch
                    }
                    break;
            }
            // This is reached only for an enum value outside the four cases, so callers get 0
            // rather than an exception.
            return 0;
        }

        #endregion

        #region ----< Dist & UOM struct, enum, and conversions >----
        /// <summary>
        /// A value type, so assignment and passing make independent copies. Set and SetUOM change
        /// the instance they are called on and also return a copy of it.
        /// </summary>
        public struct DistUOM : IComparable<DistUOM>
        {
            public double Distance;
            public E_UOM UOM;
            public DistUOM(DistUOM distUOM)
            {
                Distance = distUOM.Distance;
                UOM = distUOM.UOM;
            }
            public DistUOM(double dist, E_UOM uom)
            {
                Distance = dist;
                UOM = uom;
            }
            /// <summary>
            /// Works on a copy, so the sign of the original is kept.
            /// </summary>
            public DistUOM Abs()
            {
                DistUOM rtrn = new DistUOM(this);
                rtrn.Distance = Math.Abs(rtrn.Distance);
                return rtrn;
                
            }
            /// <summary>
            /// Resets this instance to 0 micron in place.
            /// </summary>
            public DistUOM Set()
            {
                Distance = 0;
                UOM = E_UOM.micron;
                return this;
            }
            public DistUOM Set(DistUOM d)
            {
                Distance = d.Distance;
                UOM = d.UOM;
                return this;
            }
            /// <summary>
            /// Micron is the common unit used by CompareTo, so mixed-unit values sort correctly.
            /// </summary>
            public double ToDbl()
            {
                return ToDbl(E_UOM.micron);
            }
            public double ToDbl(E_UOM uom)
            {
                return clsUOM.UOMconvert(Distance, UOM, uom);
            }
            /// <summary>
            /// Changes the unit but keeps the length, e.g. 1.5 mm becomes 1500 micron.
            /// </summary>
            public DistUOM SetUOM(E_UOM uom)
            {
                Distance = clsUOM.UOMconvert(Distance, UOM, uom);
                UOM = uom;
                return this;
            }
            public override string ToString()
            {
                // Uses the long enum name, so 1.5 mm prints as "1.5 mm" and milli-inch as "mI".
                return Distance.ToString() + " " + clsUOM.UOMenumStr(UOM);
            }
            public int CompareTo(DistUOM other)
            {
                return this.ToDbl().CompareTo(other.ToDbl());
            }

            /// <summary>
            /// The right operand is converted into the left operand's unit, and the result keeps
            /// that unit. For example, 1 mm + 500 micron = 1 + 0.5 = 1.5 mm.
            /// </summary>
            public static DistUOM operator +(DistUOM d1, DistUOM d2)
            {
                DistUOM rtrn = new DistUOM(d1);
                rtrn.Distance += clsUOM.UOMconvert(d2.Distance, d2.UOM, rtrn.UOM);
                return rtrn;
            }
            public static DistUOM operator -(DistUOM d1, DistUOM d2)
            {
                DistUOM rtrn = new DistUOM(d1);
                rtrn.Distance -= clsUOM.UOMconvert(d2.Distance, d2.UOM, rtrn.UOM);
                return rtrn;
            }
            /// <summary>
            /// Each comparison converts d2 into d1's unit before comparing, so 1 mm &gt; 999 micron
            /// is true.
            /// </summary>
            public static bool operator >(DistUOM d1, DistUOM d2)
            {
                return d1.Distance > clsUOM.UOMconvert(d2.Distance, d2.UOM, d1.UOM);
            }
            public static bool operator <(DistUOM d1, DistUOM d2)
            {
                return d1.Distance < clsUOM.UOMconvert(d2.Distance, d2.UOM, d1.UOM);
            }
            public static bool operator >=(DistUOM d1, DistUOM d2)
            {
                return d1.Distance >= clsUOM.UOMconvert(d2.Distance, d2.UOM, d1.UOM);
            }
            public static bool operator <=(DistUOM d1, DistUOM d2)
            {
                return d1.Distance <= clsUOM.UOMconvert(d2.Distance, d2.UOM, d1.UOM);
            }
            /// <summary>
            /// The overloads that take a double compare the raw Distance with no unit conversion,
            /// so the number must already be in this value's unit.
            /// </summary>
            public static bool operator >(DistUOM d1, double d2)
            {
                return d1.Distance > d2;
            }
            public static bool operator <(DistUOM d1, double d2)
            {
                return d1.Distance < d2;
            }
            public static bool operator >(double d1, DistUOM d2)
            {
                return d1 > d2.Distance;
            }
            public static bool operator <(double d1, DistUOM d2)
            {
                return d1 < d2.Distance;
            }
            /// <summary>
            /// Scaling keeps the unit. Only the number is multiplied or divided.
            /// </summary>
            public static DistUOM operator *(DistUOM d1, double d2)
            {
                return new DistUOM(d1.Distance * d2, d1.UOM);
            }
            public static DistUOM operator *(double d1, DistUOM d2)
            {
                return new DistUOM(d1 * d2.Distance, d2.UOM);
            }
            public static DistUOM operator /(DistUOM d1, double d2)
            {
                return new DistUOM(d1.Distance / d2, d1.UOM);
            }
            /// <summary>
            /// Gives the reciprocal of the number but keeps d2's unit label.
            /// </summary>
            public static DistUOM operator /(double d1, DistUOM d2)
            {
                return new DistUOM(d1 / d2.Distance, d2.UOM);
            }
        }
        /// <summary>
        /// UOMusedEnum
        /// </summary>
        public enum E_UOM { micron, mm, mI, inch, } //mI = milliinch
        #endregion
        #region ----< UOM conversion string >----
        /// <summary>
        /// Separate and return DistUOM of numbers and enum units.
        /// </summary>
        /// <param name="strUOM"></param>
        /// <param name="defUOM"></param>
        /// <returns></returns>
        public static clsUOM.DistUOM DistUOMstr(string strUOM, clsUOM.E_UOM defUOM)
        {
            // Starts from 0 in the default unit, which is the result if no unit text is found or
            // parsing fails.
            DistUOM rtrn = new DistUOM(0, defUOM);
            Regex uomRgx = new Regex(@"[a-zA-Zµ]");                 //where leters exist
            
            // Text without letters or µ is read as a plain number in defUOM, e.g. "12.5" with
            // default mm gives 12.5 mm.
            if(!uomRgx.IsMatch(strUOM)) //no uom string -> double number
            {
                // On a failed parse TryParse stores 0 in Distance, and rtrn can be passed by out
                // because it is a local struct.
                double.TryParse(strUOM, out rtrn.Distance);
                return rtrn;
            }
            // Letters and digits are pulled apart by deleting the opposite class from the same
            // text. For example, "-12.5 mm" gives the unit "mm" and the number "12.5".
            Regex nUOMrgx = new Regex(@"[^a-zA-Zµ]");               //where letters do not exist
            Regex nNumRgx = new Regex(@"[^0-9.,]");                 //where numbers do not exist
            string str_uom = nUOMrgx.Replace(strUOM, "");
            string str_dist = nNumRgx.Replace(strUOM, "").ToLower();
            // The minus sign is removed along with the other non-digit characters, so it is added
            // back from the trimmed input. This turns "12.5" into "-12.5".
            if (strUOM.Trim().StartsWith("-")) str_dist = "-" + str_dist; //the sign is not a digit
            rtrn.UOM = clsUOM.UOMstrEnum(str_uom, defUOM);
            double.TryParse(str_dist, out rtrn.Distance);
            return rtrn;
        }
        /// <summary>
        /// Convert a string to uom (units of measurement).  Boilerplate entry
        /// to UOMstrEnum(string strUOM, E_UOM defUOM) with default mm.
        /// </summary>
        /// <param name="strUOM"></param>
        /// <returns></returns>
        public static clsUOM.E_UOM UOMstrEnum(string strUOM)
        {
            return UOMstrEnum(strUOM, E_UOM.mm);
        }
        /// <summary>
        /// Convert a string to uom (units of measurement)
        /// if no string then default.
        /// </summary>
        /// <param name="strUOM"></param>
        /// <param name="defUOM"></param>
        /// <returns></returns>
        public static clsUOM.E_UOM UOMstrEnum(string strUOM, clsUOM.E_UOM defUOM)
        {
            // Matching is case-insensitive and ignores surrounding spaces, so "UOM: milliInch"
            // becomes "uom: milliinch".
            string str = strUOM.Trim().ToLower();

            if (str == "") return defUOM;

            // Removes the "uom:" prefix used by the combo box display text, leaving "milliinch".
            if (str.StartsWith("uom:")) str = str.Substring(4).Trim();

            // Order matters because tests are on endings. "milliinch" and "minch" are matched
            // before the plain "inch" test, so they give mI and not inch.
            if (str.EndsWith("micron")) return clsUOM.E_UOM.micron;
            if (str.EndsWith("mm")) return clsUOM.E_UOM.mm;
            if (str.EndsWith("mi")) return clsUOM.E_UOM.mI;
            if (str.EndsWith("milliinch")) return clsUOM.E_UOM.mI;
            if (str.EndsWith("milli-inch")) return clsUOM.E_UOM.mI;
            if (str.EndsWith("milli inch")) return clsUOM.E_UOM.mI;
            if (str.EndsWith("minch")) return clsUOM.E_UOM.mI;
            if (str.EndsWith("inch")) return clsUOM.E_UOM.inch;
            if (str.EndsWith("um")) return clsUOM.E_UOM.micron;
            if (str.EndsWith("µm")) return clsUOM.E_UOM.micron;
            return defUOM;
        }

        /// <summary>
        /// Return the string associated with the uom enum value.  Boiler plate call for
        /// UOMenumStr(E_UOM uom, bool shortSymbol)
        /// </summary>
        /// <param name="uom"></param>
        /// <returns></returns>
        public static string UOMenumStr(clsUOM.E_UOM uom) { return UOMenumStr(uom, false); }
        /// <summary>
        /// Return the string associated with the uom enum value.
        /// </summary>
        /// <param name="uom"></param>
        /// <param name="shortSymbol"></param>
        /// <returns></returns>
        public static string UOMenumStr(clsUOM.E_UOM uom, bool shortSymbol)
        {
            // Short symbols are produced only for the four known units. Otherwise, or when
            // shortSymbol is false, the enum name is returned.
            if (shortSymbol)
            {
                switch (uom)
                {
                    case E_UOM.micron: return "µm";
                    case E_UOM.mm: return "mm";
                    case E_UOM.mI: return "mI";
                    case E_UOM.inch: return "in";
                }
            }
            return Enum.GetName(typeof(clsUOM.E_UOM), uom);
        }

        /// <summary>
        /// Convert UOM enum value to selected index for combobox.  -1 means no match.
        /// </summary>
        /// <param name="uom"></param>
        /// <returns></returns>
        public static int UOMenumToComboIndex(clsUOM.E_UOM uom)
        {
            // The indexes follow the E_UOM declaration order.
            switch (uom)
            {
                case E_UOM.micron: return 0;
                case E_UOM.mm: return 1;
                case E_UOM.mI: return 2;
                case E_UOM.inch: return 3;
                default: return -1;//means nothing selected
            }
        }
        /// <summary>
        /// Set uom combo box to uom enum (sets selected index to match selected E_UOM).
        /// </summary>
        /// <param name="cmb"></param>
        /// <param name="uom"></param>
        public static void UOMenumToCombo(ComboBox cmb, clsUOM.E_UOM uom)
        {
            // The same index mapping as UOMenumToComboIndex, applied through the combo box's
            // ExSelIndex.
            switch (uom)
            {
                case E_UOM.micron: cmb.ExSelIndex(0); break;
                case E_UOM.mm: cmb.ExSelIndex(1); break;
                case E_UOM.mI: cmb.ExSelIndex(2); break;
                case E_UOM.inch: cmb.ExSelIndex(3); break;
                default: cmb.ExSelIndex(-1); break;//means nothing selected
            }
        }
        /// <summary>
        /// Convert uom combobox selected index to UOM enum.  Default mm.
        /// </summary>
        /// <param name="selIndex"></param>
        /// <returns></returns>
        public static clsUOM.E_UOM UOMcomboToEnum(int selIndex)
        {
            // Any index outside 0 to 3, including -1 for no selection, falls back to mm.
            switch (selIndex)
            {
                case 0: return E_UOM.micron;
                case 1: return E_UOM.mm;
                case 2: return E_UOM.mI;
                case 3: return E_UOM.inch;
                default: return E_UOM.mm;
            }
        }
        #endregion
    }
}
