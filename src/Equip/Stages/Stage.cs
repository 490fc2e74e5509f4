/*
 * Abstract base for motion stages. Subclasses supply link setup, homing, waiting, and moving and
 * reading in any unit; this class builds the shared operations on top of them. The Init overloads
 * take the link from ComCon or from a combo box's selected item, and Home wraps HomeX with
 * operator prompts and an optional trip to a maximum distance. The mils helpers convert through
 * clsUOM, and static GetSubObj maps a type name to a new NEAT, AIR or NEWPORT stage.
 */
using System;
using System.Windows.Forms;

namespace SelleLin
{
    public abstract class Stage
    {
        public ComV1 Com;

        public enum E_stageType { NEAT, AIR, NEWPORT };//these are strings in combo box
        
        public abstract string StageType();
        public abstract bool Init(ComConnectV1 com);
        public abstract bool HomeX();
        public abstract bool Wait(int maxWait_ms);
        public abstract bool GotoDist(double dist, clsUOM.E_UOM uom);
        public abstract clsUOM.DistUOM ReadDist();

        //public class:
        public ComConnectV1 ComCon = new ComConnectV1();//base for all responses

        //member functions
        //Init
        public bool Init()
        {
            return this.Init(ComCon);
        }
        public bool Init(ComboBox cmbStageCom)
        {
            bool rtn = false;
            // rtn is read right after this call, so the result depends on the delegate having run
            // by the time InvokeIfRequired returns.
            cmbStageCom.InvokeIfRequired(() =>
            {
                rtn = Init((ComConnectV1)cmbStageCom.SelectedItem);
            });
            return rtn;
        }

        //home overload
        public bool Home(bool Warn)
        {
            return Home(Warn, 0);
        }
        public bool Home(bool Warn, double MaxDist)
        {
            DialogResult dlgrslt = DialogResult.OK;
            if (Warn) dlgrslt = MessageBox.Show("Stage will now move to home position.\r\nLoosen sensor tip to prevent damage.", "", MessageBoxButtons.OKCancel);
            if (dlgrslt == DialogResult.Cancel) return false;
            if (!this.HomeX()) return false;

            // A MaxDist of 0 or less skips this step. Cancel at any prompt returns false, and No
            // returns true after homing only.
            if (MaxDist > 0)
            {
                dlgrslt = MessageBox.Show("Move to Max Distance?", "", MessageBoxButtons.YesNoCancel);
                if (dlgrslt == DialogResult.Cancel) return false;
                if (dlgrslt == DialogResult.Yes) 
                { 
                    this.GotoMills(MaxDist);//in Mills

                    double rdbk = this.ReadMils();//read back should equal MaxDist

                    // The distance read back is shown so the operator can compare it with MaxDist
                    // before the stage homes again.
                    dlgrslt = MessageBox.Show("Stage will now move to home position.\r\nLoosen sensor tip to prevent damage.\r\nStage distance = " + rdbk.ToString("###,##0.000"), "", MessageBoxButtons.OKCancel);
                    if (dlgrslt == DialogResult.Cancel) return false;
                    if (!this.HomeX()) return false;
                }
            }
            return true;
        }

        //goto override mm or mills
        public bool GotoDist(clsUOM.DistUOM distUOM)
        {
            return GotoDist(distUOM.Distance, distUOM.UOM);
        }
        public bool GotoMills(double mI)
        {
            return GotoDist(mI, clsUOM.E_UOM.mI);
        }
        //Read overload mm or mills
        public double ReadMils()
        {
            return ReadDist().ToDbl(clsUOM.E_UOM.mI);
        }

        //statics
        public static Stage GetSubObj(ComboBox cmbStageType) 
        {
            Stage rtn = null;

            cmbStageType.InvokeIfRequired(() =>
            {
                rtn = GetSubObj(cmbStageType.SelectedItem.ToString());
            });
            return rtn;
        }

        public static Stage GetSubObj(string strStageType)
        {
            E_stageType stageType;
            if (Enum.TryParse<E_stageType>(strStageType, out stageType))
                return GetSubObj(stageType);
            else
                return null;
        }

        public static Stage GetSubObj(E_stageType stageType)
        {
            switch (stageType)
            {
                // Each call creates a new instance, and any name outside these three gives null.
                case E_stageType.NEAT  : return new Stage_NEAT();
                case E_stageType.AIR   : return new Stage_AIR();
                case E_stageType.NEWPORT: return new Stage_NEWPORT();

                default: return null;
            }
        }
    }
}
