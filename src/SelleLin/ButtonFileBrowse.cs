/*
 * Button that shows a file-open dialog when clicked and stores the chosen path in FileName,
 * raising PropertyChanged when the path changes. The parameterless FileBrowse passes the current
 * FileName and FileType, so a cancelled dialog leaves the name unchanged. Text mode accepts names
 * of files that do not exist yet, while hex mode accepts only existing .hex files.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
namespace SelleLin
{
    public class ButtonFileBrowse : Button, INotifyPropertyChanged
    {

        public enum E_FileType { txt, hex }
        private string _fileName;

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged == null) return;
            this.InvokeIfRequired(() => PropertyChanged(this, new PropertyChangedEventArgs(propertyName)));
        }

        public ButtonFileBrowse()
        {
            Click += ButtonFileBrowse_Click;
        }

        private void ButtonFileBrowse_Click(object sender, EventArgs e)
        {
            FileBrowse();
        }

        public String FileName
        {
            get { return _fileName; }
            set
            {
                // Equal values return early, so listeners are not notified when the path has not
                // changed.
                if (_fileName == value) return;
                _fileName = value;
                OnPropertyChanged("FileName");
            }
        }

        public E_FileType FileType { get; set; }

        public String FileBrowse()
        {
            return FileBrowse(FileName, FileType);
        }

        public String FileBrowse(String defFileName, E_FileType Type)
        {
            // The button turns green while the modal dialog is open. DoEvents lets it repaint
            // before ShowDialog blocks, and the saved colour is restored afterwards.
            Color BackColorHold = this.BackColor;
            this.BackColor = BackColors.Green;
            Application.DoEvents();
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.AddExtension = true;
            openFileDialog1.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
            openFileDialog1.FilterIndex = 1;
            // This is off so that a new log file name can be typed.
            openFileDialog1.CheckFileExists = false;
            openFileDialog1.DefaultExt = "txt";
            openFileDialog1.Title = "Log Data File Name";
            if (Type == E_FileType.hex)
            {
                openFileDialog1.AddExtension = true;
                openFileDialog1.Filter = "hex files (*.hex)|*.hex";
                openFileDialog1.FilterIndex = 1;
                openFileDialog1.CheckFileExists = true;
                openFileDialog1.DefaultExt = "hex";
                openFileDialog1.Title = "Hex Data File Name";
            }
            DialogResult result = openFileDialog1.ShowDialog();
            if (result == DialogResult.OK)
                FileName = openFileDialog1.FileName;
            else
                FileName = defFileName;
            this.BackColor = BackColorHold;
            return FileName;
        }
    }
}
