/*
 * Keeps key/value settings in a tab-separated file under the user's local application data folder,
 * cached in one static DataTable shared by all methods. Any read or write first loads the file if
 * the table has no rows, and each WriteVal rewrites the whole file from the table. The typed
 * helpers turn the stored strings into bools, bounded ints, units or combo-box selections, falling
 * back to a caller default when the text is missing or unusable.
 */
using System.Data;
using System.IO;
using System.Linq;

namespace SelleLin
{
	public static class INI
	{
		/// <summary>
		/// Member names double as the keys stored in the file through Enum.GetName, so renaming a
		/// member changes which line it reads and writes.
		/// </summary>
		public enum eINI
		{
			none,
			DMS, DMS2, DMS3, DMS4, DMScnt,
			terminal, FWupdate, 
			stage, stageType, 
			DMM, DMMType, DMMmulti, gainChooser, 
			scope, scopeType, 
			sigGen, sigGenType, 
			DMSsel, DMSsel2, DMSsel3, DMSsel4, 
			Ch1Row, Ch2Row, Ch3Row, Ch4Row, 
			SaveData, LogFile, 
			UOM, VirtualTest, OpticsTestMaxRange,
		};

		private static string BasePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + "\\Welralor";
		private static string FileName = BasePath + "\\welralor_v2.ini";
		/// <summary>
		/// A row count of zero means not yet loaded, which is the signal for ReadINI to run.
		/// </summary>
		private static DataTable dtINI = new DataTable("INI");
		public static DataTable ReadINI()
		{
			// Only rows are cleared; columns stay and grow to fit the widest row seen.
			dtINI.Clear();
			// With no file present, a default file holding three entries is written first and then
			// read like any other.
			if(!File.Exists(FileName))
			{
				if(!Directory.Exists(BasePath))
					Directory.CreateDirectory(BasePath);
				StreamWriter sw = new StreamWriter(FileName);
				sw.WriteLine("stage\tCOM1");
				sw.WriteLine("DMM\tCOM4");
				sw.WriteLine("stageType\tNEAT");
				sw.Close();
			}
			StreamReader sr = new StreamReader(FileName);
			string Str = sr.ReadToEnd();
			sr.Close();
			// Trailing newlines are trimmed so no empty last row is added, and each row's '\r' is
			// removed so CRLF files still parse.
			string[] rows = Str.TrimEnd('\r', '\n').Split('\n');
			foreach(string row in rows)
			{
				string[] cols = row.TrimEnd('\r').Split('\t');

				while(dtINI.Columns.Count < cols.Count())
					dtINI.Columns.Add();

				dtINI.Rows.Add(cols);
			}
			return dtINI;
		}
		public static bool WriteINI()
		{
			if(dtINI.Rows.Count == 0)
				ReadINI();

			// Only the first two columns of each row are written back, so extra tab-separated
			// fields are dropped.
			StreamWriter sw = new StreamWriter(FileName);
			foreach(DataRow row in dtINI.Rows)
			{
				sw.WriteLine(row[0].ToString() + "\t" + row[1].ToString());
			}
			sw.Flush();
			sw.Close();
			return true;
		}
		public static string ReadVal(eINI eKey)
		{
			return ReadVal(eKey, "");
		}
		public static string ReadVal(eINI eKey, string defStr)
		{
			return ReadVal(System.Enum.GetName(typeof(eINI), eKey), defStr);
		}
		/// <summary>
		/// The last matching row wins, and an empty value counts as missing, so defStr is returned
		/// for it.
		/// </summary>
		public static string ReadVal(string key, string defStr)
		{
			if(dtINI.Rows.Count == 0)
				ReadINI();

			string val = "";
			foreach(DataRow row in dtINI.Rows)
			{
				if(row[0].ToString() == key)
					val = row[1].ToString();
			}
			
			if(val == "")
				val = defStr;

			return val;
		}

		/// <summary>
		/// Only the four channel-row keys are handled, each defaulting to index channel minus one;
		/// any other key leaves the combo box unchanged.
		/// </summary>
		public static void INItoCmb(eINI eKey, System.Windows.Forms.ComboBox cmb)
		{
			if(eKey == INI.eINI.Ch1Row)
				INItoCmb(INI.ReadVal(eKey), cmb, 0);
			if(eKey == INI.eINI.Ch2Row)
				INItoCmb(INI.ReadVal(eKey), cmb, 1);
			if(eKey == INI.eINI.Ch3Row)
				INItoCmb(INI.ReadVal(eKey), cmb, 2);
			if(eKey == INI.eINI.Ch4Row)
				INItoCmb(INI.ReadVal(eKey), cmb, 3);
		}
		public static void INItoCmb(string str, System.Windows.Forms.ComboBox cmb, int defSelIndex)
		{
			cmb.SelectedIndex = cmb.FindStringExact(str);
			// FindStringExact gives -1 when no item matches, so the default index is used instead.
			if(cmb.SelectedIndex == -1)
				cmb.SelectedIndex = defSelIndex;
		}
		public static bool INItoBool(eINI eKey, bool def)
		{
			return INItoBool(ReadVal(eKey), def);
		}
		/// <summary>
		/// Matching ignores case and surrounding spaces, so " TRUE " gives true while "yes" returns
		/// def.
		/// </summary>
		public static bool INItoBool(string str, bool def)
		{
			str = str.Trim().ToLower();
			if(str == "false")
				return false;
			else if(str == "f")
				return false;
			else if(str == "0")
				return false;
			else if(str == "true")
				return true;
			else if(str == "t")
				return true;
			else if(str == "1")
				return true;
			return def;
		}
		public static clsUOM.E_UOM INItoUOM(clsUOM.E_UOM def)
		{
			string str = ReadVal(eINI.UOM);
			return clsUOM.UOMstrEnum(str, def);
		}

		public static int INItoInt(eINI eKey, int def)
		{
			return INItoInt(eKey, int.MinValue, int.MaxValue, def);
		}
		/// <summary>
		/// Bounds are inclusive; with min 0 and max 10, "12" or "abc" both return def.
		/// </summary>
		public static int INItoInt(eINI eKey, int min, int max, int def)
		{
			string str = ReadVal(eKey);
			int i;
			if(!int.TryParse(str, out i))
				return def;
			if(i < min || i > max)
				return def;

			return i;

		}

		/// <summary>
		/// Every row with the key is updated and a new row is added only when none match; the file
		/// is rewritten either way and the result tells whether the key already existed.
		/// </summary>
		public static bool WriteVal(string key, string data)
		{
			if(dtINI.Rows.Count == 0)
				ReadINI();

			bool found = false;
			foreach(DataRow row in dtINI.Rows)
			{
				if(row[0].ToString() == key)
				{
					row[1] = data;
					found = true;
				}
			}

			if(!found)
			{
				dtINI.Rows.Add(key, data);
			} 
			
			WriteINI();
			return found;
		}
		public static bool WriteVal(eINI eKey, string data)
		{
			return WriteVal(System.Enum.GetName(typeof(eINI), eKey), data);
		}
	}
}
