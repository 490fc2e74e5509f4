/*
 * Holds the device settings, device information, calibration tables and measurement records that
 * the rest of the program passes around, and converts calibration tables to and from DataTable
 * form. DMSrw is the full settings record, and DMSwrNull carries a partial update in which null
 * means "leave unchanged". DMSrw.Copy(DMSwrNull) merges that update into a DMSrw. CalTable holds
 * calibration points and round-trips them through DataTableUOM, which can re-express its Distance
 * column in another unit. Target and clsCMSdata hold one measurement sample, and Target's copy
 * constructor makes its own copy of the attached clsCMSdata.
 */
using ProgressBarEx;
using System;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using static SelleLin.clsUOM;

namespace SelleLin
{
    /// <summary>
    /// Full settings record; the overloaded == and != compare settings field by field rather than
    /// by reference.
    /// </summary>
    public class DMSrw
    {

        public uint Tformat = 0;
        public uint TformatDef = 0;
        public int readAvg = 0;
        public int setTemperature = 0;
        public string signature = "";
        public int calSelect = 0;
        public double peakSignal = 0;
        public uint gain = 0;
        public bool RSforce = false;
        public int position = 0;
        public int aout1;
        public int aout2;
        public E_UOM UOM = E_UOM.micron;

        public DMSrw()
        {

        }

        /// <summary>
        /// Builds an independent record with the same field values as dms, through Copy.
        /// </summary>
        public DMSrw(DMSrw dms)
        {
            Copy(dms);
        }

        public void Copy(DMSrw dms)
        {
            this.Tformat = dms.Tformat;
            this.TformatDef = dms.TformatDef;
            this.readAvg = dms.readAvg;
            this.setTemperature = dms.setTemperature;
            this.signature = dms.signature;
            this.calSelect = dms.calSelect;
            this.peakSignal = dms.peakSignal;
            this.gain = dms.gain;
            this.RSforce = dms.RSforce;
            this.position = dms.position;
            this.aout1 = dms.aout1;
            this.aout2 = dms.aout2;
            this.UOM = dms.UOM;
        }
        /// <summary>
        /// Merges a partial update: each null field keeps the current value. Tformat is replaced
        /// first, then the ON mask is OR'd in, then the OFF mask is cleared, so OFF wins for a bit
        /// set in both. Example: Tformat 0101, ON 0010, OFF 0001 gives 0101|0010 = 0111, then 0111
        /// &amp; ~0001 = 0110.
        /// </summary>
        public void Copy(DMSwrNull dms)
        {
            this.Tformat =  dms.Tformat ?? this.Tformat;
            if (dms.TformatON != 0) this.Tformat |=  dms.TformatON;
            if (dms.TformatOFF != 0) this.Tformat &= ~dms.TformatOFF;
            this.TformatDef =  dms.TformatDef ?? this.TformatDef;
            this.readAvg =  dms.readAvg ?? this.readAvg;
            this.setTemperature =  dms.setTemperature ?? this.setTemperature;
            this.signature =  dms.signature ?? this.signature;
            this.calSelect =  dms.calSelect ?? this.calSelect;
            this.peakSignal =  dms.peakSignal ?? this.peakSignal;
            this.gain =  dms.gain ?? this.gain;
            this.RSforce =  dms.RSforce ?? this.RSforce;
            this.position =  dms.position ?? this.position;
            this.aout1 = dms.aout1 ?? this.aout1;
            this.aout2 = dms.aout2 ?? this.aout2;
            this.UOM =  dms.UOM ?? this.UOM;
        }

        // This function will return true if this structure is the same
        // as the one passed. This function is helpful when deciding 
        // whether to update the entire device structure because this 
        // function can be used for comparing the current structure
        // against the one that was read from the device.
        private static bool Compare(DMSrw dmsrw1, DMSrw dmsrw2)
        {
            // ReferenceEquals and the (object) casts keep these null checks from calling the
            // overloaded == and recursing without end.
            if (ReferenceEquals(dmsrw1, dmsrw2)) return true;
            if ((object)dmsrw1 == null || (object)dmsrw2 == null) return false;

            // Doubles and strings are compared exactly, so any difference in peakSignal or
            // signature makes the records unequal.
            if (dmsrw1.Tformat != dmsrw2.Tformat) return false;
            if (dmsrw1.TformatDef != dmsrw2.TformatDef) return false;
            if (dmsrw1.readAvg != dmsrw2.readAvg) return false;
            if (dmsrw1.setTemperature != dmsrw2.setTemperature) return false;
            if (dmsrw1.signature != dmsrw2.signature) return false;
            if (dmsrw1.calSelect != dmsrw2.calSelect) return false;
            if (dmsrw1.peakSignal != dmsrw2.peakSignal) return false;
            if (dmsrw1.gain != dmsrw2.gain) return false;
            if (dmsrw1.RSforce != dmsrw2.RSforce) return false;
            if (dmsrw1.aout1 != dmsrw2.aout1) return false;
            if (dmsrw1.aout2 != dmsrw2.aout2) return false;
            if (dmsrw1.UOM != dmsrw2.UOM) return false;
            return true;
        }

        // Both operators were defined because C# forces us to do so
        // if either of them are defined.
        public static bool operator ==(DMSrw dmsrw1, DMSrw dmsrw2)
        {
            return Compare(dmsrw1, dmsrw2);
        }

        public static bool operator !=(DMSrw dmsrw1, DMSrw dmsrw2)
        {
            return !Compare(dmsrw1, dmsrw2);
        }

        public override bool Equals (object obj)
        {
            // The as cast yields null for other types, which then return false; the == below goes
            // through the overloaded operator to Compare.
            DMSrw dmsTest = obj as DMSrw;
            if (dmsTest != null)
            {
                return dmsTest == this;
            }
            else return false;
        }

        public override int GetHashCode()
        {
 	        // Hashes from peakSignal alone, which records equal under Compare share, so equal
 	        // records get equal hashes. Example: 1.2345 becomes 1234.5 and truncates to 1234.
 	        return (int)(peakSignal*1000);
        }
    }

    /// <summary>
    /// Partial settings update: a null field means no change when merged by DMSrw.Copy. TformatON
    /// and TformatOFF are bit masks in which 0 means no bits to set or clear.
    /// </summary>
    public class DMSwrNull
    {
        public uint? Tformat = null;
        public uint? TformatDef = null;
        public uint TformatON = 0;
        public uint TformatOFF = 0;
        public int? readAvg = null;
        public int? setTemperature = null;
        public string signature = null;
        public int? calSelect = null;
        public double? peakSignal = null;
        public uint? gain = null;
        public bool? RSforce = null;
        public int? position = null;
        public int? aout1 = null;
        public int? aout2 = null;
        public E_UOM? UOM = null;

        public DMSwrNull()
        {

        }

        /// <summary>
        /// True when merging this object into a DMSrw would leave every field as it was, because
        /// all values are null and both masks are zero.
        /// </summary>
        public bool AllNULL()
        {
                return Tformat == null
                    && TformatDef == null
                    && TformatON == 0
                    && TformatOFF == 0
                    && readAvg == null
                    && setTemperature == null
                    && signature == null
                    && calSelect == null
                    && peakSignal == null
                    && gain == null
                    && RSforce == null
                    && position == null
                    && aout1 == null
                    && aout2 == null
                    && UOM == null;
        }

        /// <summary>
        /// Uses lifted nullable comparison: null equals null, and null never equals a value. The
        /// dmsrw argument must not be null.
        /// </summary>
        public bool Compare(DMSwrNull dmsrw)
        {
            if (Tformat     != dmsrw.Tformat     ) return false;
            if (TformatDef  != dmsrw.TformatDef  ) return false;
            if (readAvg     != dmsrw.readAvg     ) return false;
            if (setTemperature  != dmsrw.setTemperature  ) return false;
            if (signature   != dmsrw.signature   ) return false;
            if (calSelect   != dmsrw.calSelect   ) return false;
            if (peakSignal  != dmsrw.peakSignal  ) return false;
            if (gain        != dmsrw.gain        ) return false;
            if (RSforce     != dmsrw.RSforce     ) return false;
            if (aout1 != dmsrw.aout1) return false;
            if (aout2 != dmsrw.aout2) return false;
            if (UOM         != dmsrw.UOM         ) return false;
            return true;
        }
    }



    public class DMSro
    {
        /// Device Information
        public float firmwareVer = 0;
        public bool RC = false;
        public bool dualCh = false;
        public uint serial = 0;
        public uint modelcode = 0;
        // Calibration
        public float deltaT = 0;
        // Status
        public uint maxSNR = 255;
    }


    /// <summary>
    /// Calibration table: a slot, a description, a gain and an ordered array of points.
    /// </summary>
    public class CalTable
    {
        public int slot;
        public string description;
        public uint calGain;
        public CalPnt[] Pnts;

        /// <summary>
        /// Chains to the sized constructor so Pnts is allocated before copying. Example: a 5-point
        /// source allocates 5 entries, then copies 5. A null source gives an empty table described
        /// as "empty".
        /// </summary>
        public CalTable(CalTable cal) : this(cal == null ? 0 : cal.Pnts.Length)
        {
            if (cal == null)
            {
                slot = 0;
                description = "empty";
                calGain = 100;
                Pnts = new CalPnt[0];
                System.Diagnostics.Debug.WriteLine("---caltable init copy with null");
            }
            else
            {
                slot = cal.slot;
                description = cal.description;
                calGain = cal.calGain;
                // Array.Copy copies the elements into this table's own array, so later resizing of
                // either array does not affect the other.
                Array.Copy(cal.Pnts, this.Pnts, cal.Pnts.Length);
            }
        }
        public CalTable() : this(0)
        {
        }

        /// <summary>
        /// A count outside 0..255 is clamped to 0. Example: -1 or 300 gives an empty Pnts array,
        /// and gain defaults to 100.
        /// </summary>
        public CalTable(int calPntCnt)
        {
            this.slot = 0;
            this.description = "";
            this.calGain = 100;
            if (0 > calPntCnt || calPntCnt > 255)
            {
                System.Diagnostics.Debug.WriteLine("---caltable init out of bounds");
                calPntCnt = 0;
            }
            this.Pnts = new CalPnt[calPntCnt];
        }

        public bool AddPnt(CalPnt calPnt)
        {
            return AddPnt(calPnt.Distance, calPnt.signal, calPnt.snr);
        }

        /// <summary>
        /// Grows the array by one per call, so Array.Resize copies every existing point each time.
        /// It returns true in every case.
        /// </summary>
        public bool AddPnt(DistUOM newDist, double newSignal, uint newSnr)
        {
            if (this.Pnts == null)
                this.Pnts = new CalPnt[1];
            else
                Array.Resize<CalPnt>(ref this.Pnts, this.Pnts.Length + 1);
            this.Pnts[this.Pnts.Length - 1].Distance = newDist;
            this.Pnts[this.Pnts.Length - 1].signal = newSignal;
            this.Pnts[this.Pnts.Length - 1].snr = newSnr;
            return true;
        }

        public override string ToString()
        {
            return this.slot.ToString() + ": " + this.description;
        }

        public bool FromDataTable(DataTableUOM calDt)
        {
            // Pnts is cleared first, so a table with a null Dt leaves Pnts null and ValidData then
            // rejects it.
            this.Pnts = null;
            if (calDt.Dt == null) return false;
            this.Pnts = new CalPnt[calDt.Dt.Rows.Count];
            for (int i = 0; i < calDt.Dt.Rows.Count; i++)
            {
                // Each cell must hold exactly a double, or a uint for SNR, because unboxing to a
                // different type throws InvalidCastException. Distances are read in calDt.UOM.
                this.Pnts[i].Distance = new DistUOM((double)(calDt.Dt.Rows[i]["Distance"]), calDt.UOM);
                this.Pnts[i].signal = (double)calDt.Dt.Rows[i]["Signal"];
                this.Pnts[i].snr = (uint)calDt.Dt.Rows[i]["SNR"];
            }
            return true;
        }

        /// <summary>
        /// Writes the same three columns that FromDataTable reads, with distances converted to uom,
        /// so the two round-trip. A null Pnts gives an empty table that still has its columns.
        /// </summary>
        public DataTableUOM ToDataTable(E_UOM uom)
        {
            DataTableUOM calDt = new DataTableUOM();
            calDt.UOM = uom;
            calDt.Dt = new DataTable("CalTable");
            calDt.Dt.Columns.Add("Distance", typeof(double));
            calDt.Dt.Columns.Add("Signal", typeof(double));
            calDt.Dt.Columns.Add("SNR", typeof(uint));
            if (this.Pnts != null)
            {
                for (int i = 0; i < this.Pnts.Length; i++)
                {
                    DataRow dr = calDt.Dt.NewRow();
                    dr["Distance"] = this.Pnts[i].Distance.ToDbl(uom);
                    dr["Signal"] = this.Pnts[i].signal;
                    dr["SNR"] = this.Pnts[i].snr;
                    calDt.Dt.Rows.Add(dr);
                }
            }
            return calDt;
        }


        /// <summary>
        /// Checks run in order and stop at the first failure. Most failures show a message box, but
        /// a null Pnts or a slot outside 1..24 returns false silently. Example: 2 points show the
        /// point-count message.
        /// </summary>
        public bool ValidData()
        {
            if (this.Pnts == null) return false;
            if (this.Pnts.Length < 3)
            {
                MessageBox.Show("Cal point count must be 3 or greater");
                return false;
            }
            if (this.description.Length > 24 || this.description.Length == 0)
            {
                MessageBox.Show("Cal description must not be blank or greater than 24 characters");
                return false;
            }
            if (this.calGain < 1 || this.calGain > 100)
            {
                MessageBox.Show("Cal gain cannot be 0");
                return false;
            }
            if (this.slot < 1 || this.slot > 24) return false;
            return true;
        }


        /// <summary>
        /// Distances must match in both value and unit, so the same length stored in different
        /// units counts as unequal. Both tables need non-null Pnts, and cal must not be null.
        /// </summary>
        public bool CalEqual(CalTable cal)
        {
            if (cal.calGain != this.calGain) return false;
            if (cal.description != this.description) return false;
            if (cal.slot != this.slot) return false;
            if (cal.Pnts.Length != this.Pnts.Length) return false;
            for (int i = 0; i < cal.Pnts.Length; i++)
            {
                if (cal.Pnts[i].signal != this.Pnts[i].signal) return false;
                if (cal.Pnts[i].Distance.Distance != this.Pnts[i].Distance.Distance) return false;
                if (cal.Pnts[i].Distance.UOM != this.Pnts[i].Distance.UOM) return false;
                if (cal.Pnts[i].snr != this.Pnts[i].snr) return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Calibration points as a DataTable, with Distance values expressed in UOM.
    /// </summary>
    public class DataTableUOM
    {
        public DataTable Dt;
        public E_UOM UOM;

        // Determines whether the DataTable matches the cal table
        public bool DtUOMcalEqual(CalTable calComp)
        {
            // Two nulls count as equal, and exactly one null counts as unequal.
            if (this.Dt == null && calComp == null) return true;
            if (this.Dt == null) return false;
            if (calComp == null) return false;
            if (this.Dt.Rows.Count != calComp.Pnts.Length) return false;
            for (int i = 0; i < this.Dt.Rows.Count; i++)
            {
                // Converts the calibration distance into this table's unit before comparing
                // exactly, so rounding in the conversion can make equal lengths differ.
                if ((double)this.Dt.Rows[i]["Distance"] != calComp.Pnts[i].Distance.ToDbl(this.UOM)) return false;
                if ((double)this.Dt.Rows[i]["Signal"] != calComp.Pnts[i].signal) return false;
                if ((uint)this.Dt.Rows[i]["SNR"] != calComp.Pnts[i].snr) return false;
            }
            return true;
        }

        /// <summary>
        /// Requires the same UOM and compares values without any unit conversion.
        /// </summary>
        public bool DataTableUOMEqual(DataTableUOM dtComp)
        {
            if (this.Dt == null && dtComp == null) return true;
            if (this.Dt == null) return false;
            // Because this.Dt is non-null at this point, a null argument or a null Dt on the
            // argument can only mean unequal.
            if (dtComp == null || dtComp.Dt == null) return false;
            if (this.UOM != dtComp.UOM) return false;
            if (this.Dt.Rows.Count != dtComp.Dt.Rows.Count) return false;
            for (int i = 0; i < this.Dt.Rows.Count; i++)
            {
                if ((double)this.Dt.Rows[i]["Distance"] != (double)dtComp.Dt.Rows[i]["Distance"]) return false;
                if ((double)this.Dt.Rows[i]["Signal"] != (double)dtComp.Dt.Rows[i]["Signal"]) return false;
                if ((uint)this.Dt.Rows[i]["SNR"] != (uint)dtComp.Dt.Rows[i]["SNR"]) return false;
            }
            return true;
        }


        /// <summary>
        /// Rewrites each Distance cell from the current unit to uom in place. Signal and SNR are
        /// left untouched.
        /// </summary>
        public void UOMchange(E_UOM uom)
        {
            if (this.UOM == uom) return;
            
            // With no table there is nothing to convert, so only the unit label changes.
            if (this.Dt == null)
            {
                this.UOM = uom;
                return;
            }
            double val;
            for (int i = 0; i < this.Dt.Rows.Count; i++)
            {
                val = (double)Dt.Rows[i]["Distance"];
                Dt.Rows[i]["Distance"] = clsUOM.UOMconvert(val, this.UOM, uom);
            }
            // UOM is updated only after the loop, because every conversion above reads this.UOM as
            // its source unit.
            this.UOM = uom;
            return;
        }
    }


    public class DMScalConfirmPt
    {
        public DistUOM Distance;
        public DistUOM DistError;
    }

    /// <summary>
    /// One measurement sample with distance readings, signal and SNR values, and optional
    /// clsCMSdata.
    /// </summary>
    public class Target
    {
        public DateTime timeStamp;
        public ushort delta;
        public float tempBrd;
        public double signal;
        public uint snr;
        public double snr100;
        public double snrp;
        public DistUOM near;
        public DistUOM nearTare;
        public DistUOM far;
        public DistUOM farTare;
        public uint ran;
        public uint adj;
        public clsCMSdata cms;

        /// <summary>
        /// Copies each field and gives the copy its own clsCMSdata through that class's copy
        /// constructor, so changing the copy's cms leaves the source's cms alone.
        /// </summary>
        public Target(Target t)
        {
            this.timeStamp = t.timeStamp;
            this.delta = t.delta;
            this.tempBrd = t.tempBrd;
            this.signal = t.signal;
            this.snr = t.snr;
            this.snr100 = t.snr100;
            this.snrp = t.snrp;
            this.near = t.near;
            this.nearTare = t.nearTare;
            this.far = t.far;
            this.farTare = t.farTare;
            this.ran = t.ran;
            this.adj = t.adj;
            if (t.cms == null) this.cms = null;
            else this.cms = new clsCMSdata(t.cms);
        }

        /// <summary>
        /// signal starts as NaN rather than 0, matching the state Clear restores.
        /// </summary>
        public Target()
        {
            this.signal = Double.NaN;
        }

        /// <summary>
        /// Resets the sample: the timestamp becomes the current time, float and double readings
        /// become NaN, and counters and distances become zero. Only the Distance value of each
        /// DistUOM is reset, not its unit, and cms is dropped.
        /// </summary>
        public void Clear()
        {
            this.timeStamp = DateTime.Now;
            this.tempBrd = float.NaN;
            this.signal = Double.NaN;
            this.snr = 0;
            this.snr100 = Double.NaN;
            this.snrp = Double.NaN;
            this.near.Distance = 0;
            this.nearTare.Distance = 0;
            this.far.Distance = 0;
            this.farTare.Distance = 0;
            this.ran = 0;
            this.adj = 0;
            this.cms = null;
        }
    }


    public class clsCMSdata
    {
        public int row;
        public float batChrg;
        public float batVolt;
        public float GX;
        public float GY;
        public float GZ;
        public float AngleL;
        public float AngleS;

        /// <summary>
        /// A new record starts with row set to 1.
        /// </summary>
        public clsCMSdata()
        {
            row = 1;
        }

        /// <summary>
        /// Field-by-field copy used by Target's copy constructor; m must not be null.
        /// </summary>
        public clsCMSdata(clsCMSdata m)
        {
            this.row =      m.row;
            this.batChrg = m.batChrg;
            this.batVolt = m.batVolt;
            this.GX =      m.GX;
            this.GY =      m.GY;
            this.GZ =      m.GZ;
            this.AngleL =  m.AngleL;
            this.AngleS =  m.AngleS;
        }
    }
}
