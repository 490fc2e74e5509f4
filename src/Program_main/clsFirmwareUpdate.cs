/*
 * Drives firmware and configuration updates for several sensor types from static WinForms
 * controls. bind wires the sensor-type and version combo boxes; choosing a sensor type refills the
 * version list from embedded resources. The job itself runs on a ThreadData worker thread. That
 * thread chooses between a configuration-only update and a firmware image, taken from a file or a
 * resource, and then, for the first sensor type only, applies configuration. The worker returns an
 * error text, which ResetThread shows. A null return means nothing is shown.
 */
using System.Windows.Forms;
using FTD2XX_NET;
using SelleLin;
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using CyriVel.Properties;

namespace CyriVel
{

    public class clsFirmwareUpdate
    {
        /// <summary>
        /// The ThreadData is built with funcAsync, so a Start request from ProcBtnCmd runs
        /// funcAsync on a new background thread.
        /// </summary>
        public static ThreadData Tdata = new ThreadData(funcAsync);
        public static TextBox txtFileName;
        private static FWupdateC FWupdate;
        public static ComboBox cmbFWComPort;
        public static ComboBox cmbFWsensorType;
        public static ComboBox cmbFWversion;
        public static TextBox txtStatus;
        public static Panel pnlFWconfig;
        public static TextBox txtFWserial;
        public static ComboBox cmbFWcableType;

        /// <summary>
        /// Removing each handler before adding it keeps a repeated bind from subscribing twice. The
        /// two direct calls then initialise the version list and the file-name visibility for the
        /// current selections.
        /// </summary>
        public static void bind()
        {
            cmbFWsensorType.SelectedIndexChanged -= cmbFWsensorType_SelectedIndexChanged;
            cmbFWsensorType.SelectedIndexChanged += cmbFWsensorType_SelectedIndexChanged;
            cmbFWversion.SelectedIndexChanged -= cmbFWversion_SelectedIndexChanged;
            cmbFWversion.SelectedIndexChanged += cmbFWversion_SelectedIndexChanged;
            cmbFWsensorType_SelectedIndexChanged(null, null);
            cmbFWversion_SelectedIndexChanged(null, null);
        }

        private static void cmbFWsensorType_SelectedIndexChanged(object sender, EventArgs e)
        {
            cmbFWsensorType.InvokeIfRequired(() =>
            {
                // The version list is rebuilt from scratch. The "File" entry exists only in
                // factory mode and sits before the resource versions. Sensor indexes 0–3 map to
                // the four hardware types, and only the first two show the configuration panel.
                cmbFWversion.Items.Clear();
                if (AppState.FactoryMode) cmbFWversion.Items.Add("File");
                if (cmbFWsensorType.SelectedIndex == 0)
                {
                    string[] versions = GetRes(clsDMSv2.E_DMS_HWtype.DMSv2);
                    cmbFWversion.Items.AddRange(versions);

                    pnlFWconfig.ExVisble(true);
                }
                if (cmbFWsensorType.SelectedIndex == 1)
                {
                    string[] versions = GetRes(clsDMSv2.E_DMS_HWtype.DMSv3);
                    cmbFWversion.Items.AddRange(versions);

                    pnlFWconfig.ExVisble(true);
                }
                if (cmbFWsensorType.SelectedIndex == 2)
                {
                    string[] versions = GetRes(clsDMSv2.E_DMS_HWtype.BTmod);
                    cmbFWversion.Items.AddRange(versions);

                    pnlFWconfig.ExVisble(false);
                }
                if (cmbFWsensorType.SelectedIndex == 3)
                {
                    string[] versions = GetRes(clsDMSv2.E_DMS_HWtype.D_X);
                    cmbFWversion.Items.AddRange(versions);

                    pnlFWconfig.ExVisble(false);
                }
                // Selects the last entry, which is the highest version after GetRes sorts the
                // list. Setting the index also raises the version handler, which updates the
                // file-name box.
                cmbFWversion.SelectedIndex = cmbFWversion.Items.Count - 1;
            });
        }

        private static void cmbFWversion_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool fileVisible = false;
            cmbFWsensorType.InvokeIfRequired(() =>
            {
                // The file-name box is shown only when the "File" entry is selected.
                fileVisible = cmbFWversion.SelectedItem.ToString() == "File";
                txtFileName.Visible = fileVisible;
            });
        }

        /// <summary>
        /// Returns the text of the one resource whose key, with underscores changed to dots,
        /// contains FWver. Zero matches or more than one match both give null. For example, "2.1"
        /// would match both txtFW_2_1 and txtFW_2_1_5, set foundTwice and return null.
        /// </summary>
        public static string GetFWimage(string FWver)
        {
            ResourceSet resourceSet = Resources.ResourceManager.GetResourceSet(CultureInfo.CurrentCulture, true, true);
            SortedDictionary<string, string> SD = new SortedDictionary<string, string>();

            bool found = false;
            bool foundTwice = false;
            string result = "";
            foreach (DictionaryEntry entry in resourceSet)
            {
                string resourceKey = entry.Key.ToString();
                resourceKey = resourceKey.Replace('_', '.');

                if (resourceKey.Contains(FWver))
                {
                    result = entry.Value.ToString();
                    if (found) foundTwice = true;
                    found = true;
                }
            }
            if (found && !foundTwice)
                return result;

            return null;
        }

        /// <summary>
        /// Lists version strings for one hardware type by stripping the resource-key prefix and
        /// turning underscores into dots. For example, a key txtFW_2_1_0 loses its six-character
        /// "txtFW_" and becomes "2.1.0". The BTB and D_X prefixes, with their trailing underscore,
        /// are ten characters long. The list is sorted as strings before it is returned.
        /// </summary>
        public static string[] GetRes(clsDMSv2.E_DMS_HWtype hwType)
        {
            ResourceSet resourceSet = Resources.ResourceManager.GetResourceSet(CultureInfo.CurrentCulture, true, true);
            List<string> versions = new List<string>();
            foreach (DictionaryEntry entry in resourceSet)
            {
                string resourceKey = entry.Key.ToString();
                switch (hwType)
                {
                    case clsDMSv2.E_DMS_HWtype.DMSv2:
                        if (!resourceKey.StartsWith("txtFW_2")) continue;
                        versions.Add(resourceKey.Substring(6).Replace('_', '.'));
                        break;
                    case clsDMSv2.E_DMS_HWtype.DMSv3:
                        if (!resourceKey.StartsWith("txtFW_3")) continue;
                        versions.Add(resourceKey.Substring(6).Replace('_', '.'));
                        break;
                    case clsDMSv2.E_DMS_HWtype.BTmod:
                        if (!resourceKey.StartsWith("txtFW_BTB")) continue;
                        versions.Add(resourceKey.Substring(10).Replace('_', '.'));
                        break;
                    case clsDMSv2.E_DMS_HWtype.D_X:
                        if (!resourceKey.StartsWith("txtFW_D_X")) continue;
                        versions.Add(resourceKey.Substring(10).Replace('_', '.'));
                        break;
                }
            }
            versions.Sort();
            return versions.ToArray();
        }

        private static void funcAsync()
        {
            // Whatever message funcAsync2 returns is shown by ResetThread, which then puts the job
            // back to Off.
            Tdata.ResetThread(funcAsync2());
            return;
        }

        /// <summary>
        /// Performs the update and returns null on success or on a failure already reported in the
        /// status box. Otherwise it returns a message for the user.
        /// </summary>
        private static string funcAsync2()
        {
            Tdata.Tstate = SelleLin.TagX.E_procState.Start;

            txtStatus.ExTextSet("");
            // Stops with no message when no COM port is selected.
            if (!cmbFWComPort.ExCmbSelected("Select Com Port"))
                return null;
            // The target defaults to the first hardware type, so any sensor index other than 1–3
            // is treated as index 0.
            clsDMSv2.E_DMS_HWtype target = clsDMSv2.E_DMS_HWtype.DMSv2;

            if (cmbFWsensorType.ExSelIndex() == 1) target = clsDMSv2.E_DMS_HWtype.DMSv3;
            if (cmbFWsensorType.ExSelIndex() == 2) target = clsDMSv2.E_DMS_HWtype.BTmod;
            if (cmbFWsensorType.ExSelIndex() == 3) target = clsDMSv2.E_DMS_HWtype.D_X;

            ComConnectV1 Con = cmbFWComPort.ExSelComCon(); ;
            string cableType = "";
            // Cable type "d" maps to "d" and "rc" to "r". Anything else leaves an empty string.
            string ct = cmbFWcableType.ExSelObj().ToString().ToLower();
            if (ct == "d") cableType = "d";
            if (ct == "rc") cableType = "r";

            int serialNO;
            // A blank serial gives 0. Otherwise the text must parse into the accepted range; a
            // parse failure leaves 0 and is rejected by the range test.
            if (txtFWserial.ExText().Trim() == "") serialNO = 0;
            else
            {
                int.TryParse(txtFWserial.ExText(), out serialNO);
                if (serialNO < 8 || serialNO > 32000)
                    return "Serial number error" + "\n" +
                    "Serial must be between 9 and 32000" +
                    " or blank (no change)";
            }


            FWupdate = new FWupdateC();
            // A start button whose off-text contains "update only" selects the configuration-only
            // path, and no firmware is written.
            if (Tdata.btnStartReq != null && Tdata.btnStartReq.TagX().TextOff.ToLower().Contains("update only"))
            {
                //config only
                if (!FWupdate.FirmwareConfigUpdate(Con, txtStatus, target, cableType, serialNO))
                {
                    // The configuration write is tried a second time before failing.
                    if (!FWupdate.FirmwareConfigUpdate(Con, txtStatus, target, cableType, serialNO))
                    {
                        txtStatus.ExAppend("\r\n" + "Failed -Configuration not set");
                        return "Configuration Failed" + "\n" +
                            "RC/D and serial number not set";
                    }
                }
                txtStatus.ExAppend("\r\n" + "Finished OK");
                return null;
            }

            string fwImage = "";
            string fwSelect = cmbFWversion.ExSelObj().ToString();
            string fwPath = "";
            // A selection containing "File" uses the path in txtFileName; any other selection
            // loads the embedded image. A missing or ambiguous image shows a message box here, and
            // the check below then ends the job.
            if (fwSelect.Contains("File"))
                fwPath = txtFileName.ExText();
            else
            {
                fwImage = GetFWimage(fwSelect);
                if (fwImage == null || fwImage == "")
                {
                    MessageBox.Show("Firmware data read error");
                }
            }

            if ((fwImage == null || fwImage == "") && fwPath == "")
                return "selection Error, Contact Welralor";

            // Tstate moves to On only once the inputs are valid and the firmware write is about to
            // begin.
            Tdata.Tstate = SelleLin.TagX.E_procState.On;
            if (!FWupdate.FirmwareUpdate(Con, txtStatus, target, fwPath, fwImage))
            {
                // A failed firmware write returns null, so ResetThread shows no second message.
                return null;
            }

            txtStatus.ExAppend("\r\n" + "Firmware update complete");

            // Only the first sensor type goes on to a configuration update after flashing.
            if (cmbFWsensorType.ExSelIndex() != 0)
            {
                txtStatus.ExAppend("\r\n" + "Finished");
                return null;
            }

            txtStatus.ExAppend("\r\n" + "Configuration update started");

            if (!FWupdate.FirmwareConfigUpdate(Con, txtStatus, target, cableType, serialNO))
            {
                if (!FWupdate.FirmwareConfigUpdate(Con, txtStatus, target, cableType, serialNO))
                {
                    txtStatus.ExAppend("\r\n" + "Failed -Failed");
                    return "Configuration Failed" + "\n" +
                        "RC/D and serial number not set";
                }
            }

            txtStatus.ExAppend("\r\n" + "Finished OK");
            return null;
        }

    }

}
