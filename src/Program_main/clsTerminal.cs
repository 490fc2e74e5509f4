/*
 * A serial terminal with a background worker thread and a WinForms text box. UI handlers only
 * enqueue bytes or lines on concurrent queues. The worker opens the selected port, drains both
 * queues and polls every 10 ms. On each pass it echoes all received bytes and sends at most one
 * queued byte and one queued line. The worker leaves its loop on a Stop request, at shutdown or
 * when the port closes, and then closes the port.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Windows.Forms;

using SelleLin;

namespace CyriVel
{
    public class clsTerminal
    {
        #region terminal
        public enum E_EOL { LF, CR, CRLF }
        public static ComboBox cmbTerminal;
        public static ComboBox cmbTerminalBPS;
        public static TextBox txtTerminal;
        public static Button btnClear;
        public static Button btnClipboard;
        public static Button btnSendByte;
        public static TextBox txtSendByte;
        public static ThreadData Tdata = new ThreadData(funcAsync);
        /// <summary>
        /// Filled by key, byte and paste handlers on the UI thread and emptied by the worker; each
        /// queued byte is sent as a single write.
        /// </summary>
        public static ConcurrentQueue<byte> QueSend = new ConcurrentQueue<byte>();
        /// <summary>
        /// Each entry is sent with WriteLn, and the worker then reads one reply line.
        /// </summary>
        public static ConcurrentQueue<string> QueWriteLn = new ConcurrentQueue<string>();
        public static E_EOL EOL = E_EOL.LF;

        /// <summary>
        /// btnPasteA must already hold its buttons before this is called, since each element is
        /// dereferenced.
        /// </summary>
        public static void bind()
        {
            txtTerminal.KeyPress -= new KeyPressEventHandler(txtTerminal_KeyPress);
            txtTerminal.KeyPress += new KeyPressEventHandler(txtTerminal_KeyPress);
            txtTerminal.KeyDown -= new KeyEventHandler(txtTerminal_KeyDown);
            txtTerminal.KeyDown += new KeyEventHandler(txtTerminal_KeyDown);
            txtTerminal.Enter -= new EventHandler(txtTerminal_Enter);
            txtTerminal.Enter += new EventHandler(txtTerminal_Enter);
            txtTerminal.Leave -= new EventHandler(txtTerminal_Leave);
            txtTerminal.Leave += new EventHandler(txtTerminal_Leave);
            btnClear.Click -= new EventHandler(btnClear_Click);
            btnClear.Click += new EventHandler(btnClear_Click);
            btnClipboard.Click -= new EventHandler(btnClipboard_Click);
            btnClipboard.Click += new EventHandler(btnClipboard_Click);
            btnSendByte.Click -= new EventHandler(btnSendByte_Click);
            btnSendByte.Click += new EventHandler(btnSendByte_Click);

            for (int i = 0; i < btnPasteA.Length; i++)
            {
                btnPasteA[i].Click -= btnPaste_Click;
                btnPasteA[i].Click += btnPaste_Click;
            }
        }

        private static void funcAsync()
        {
            Tdata.Tstate = SelleLin.TagX.E_procState.Start;
            ComConnectV1 Con = Util.cmbComSelect(cmbTerminal);
            if (Con == null)
            {
                Tdata.ResetThread("");
                return;
            }

            int? bps = Util.cmbIntSelect(cmbTerminalBPS);
            // A missing baud-rate selection is passed on as 0.
            if (bps == null) bps = 0;
            ComV1 Com = Con.GetComSubClass();
            Con.BPS = (int)bps;
            if (Com.Open(Con) != 0)
            {
                Tdata.ResetThread("Port Open Failed\r\nCheck connection");
                return;
            }

            byte txByte;
            byte[] txBuf = new byte[1];
            while (!QueSend.IsEmpty) QueSend.TryDequeue(out txByte);
            string line;
            while (!QueWriteLn.IsEmpty) QueWriteLn.TryDequeue(out line);
            string s;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            txtTerminal.InvokeIfRequired(() =>
            {
                txtTerminal.AppendText("--open--\r\n");
                txtTerminal.Select(txtTerminal.Text.Length, 0);
            });
            Tdata.Tstate = SelleLin.TagX.E_procState.On;
            txtTerminal.InvokeIfRequired(() =>
            {
                txtTerminal.Select();
            });
            while (Tdata.LoopReqCheck())
            {
                if (!Com.IsOpen())
                {
                    txtTerminal.ExAppend("*** Com Closed ***\r\n");
                    break;
                }

                if (Com.BytesAtPort() > 0)
                {
                    sb.Clear();
                    // Received data is read one character at a time. A bare "\n" is widened to
                    // "\r\n" so the multi-line text box breaks lines.
                    while (Com.BytesAtPort() > 0)
                    {
                        s = Com.Read(1);
                        if (s == "\n") s = "\r\n";
                        sb.Append(s);
                    }

                    txtTerminal.ExAppend(sb.ToString());
                }

                if (!QueSend.IsEmpty)
                {

                    // Only one queued byte is sent per pass. With the 10 ms delay, a 100-byte
                    // paste therefore takes at least about one second.
                    QueSend.TryDequeue(out txByte);
                    txBuf[0] = txByte;
                    Com.Write(txBuf);
                }

                if (!QueWriteLn.IsEmpty)
                {
                    QueWriteLn.TryDequeue(out line);
                    Com.WriteLn(line);
                    // ReadLn is called immediately after each line is written, so the reply
                    // appears in the terminal right after the command.
                    line = Com.ReadLn();
                    txtTerminal.ExAppend(line + "\r\n");
                }

                System.Threading.Tasks.Task.Delay(10).Wait();
            }
            Tdata.Tstate = SelleLin.TagX.E_procState.Stop;
            Com.Close();
            Tdata.ResetThread("");
        }

        /// <summary>
        /// Queues the line ending chosen by EOL: LF gives byte 10, CR byte 13, and CRLF both in
        /// that order.
        /// </summary>
        private static void sendEOL(E_EOL eol)
        {
            if (eol == E_EOL.LF)
                QueSend.Enqueue((byte)10);
            else if (eol == E_EOL.CR)
                QueSend.Enqueue((byte)13);
            else if (eol == E_EOL.CRLF)
            {
                QueSend.Enqueue((byte)13);
                QueSend.Enqueue((byte)10);
            }
        }

        private static void txtTerminal_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter arrives as '\r' and is replaced by the configured line ending. Any other
            // character is cast straight to a byte.
            if (e.KeyChar == '\r')
            {
                sendEOL(EOL);
            }
            else
                QueSend.Enqueue((byte)e.KeyChar);
        }

        private static void txtTerminal_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete and Insert produce no KeyPress character, so they are mapped here to bytes
            // 127 and 129.
            if (e.KeyCode == Keys.Delete)
                QueSend.Enqueue((byte)127);
            if (e.KeyCode == Keys.Insert)
                QueSend.Enqueue((byte)129);
        }

        private static void txtTerminal_Enter(object sender, EventArgs e)
        {
            // White means the terminal is live; gray shows no open session or no focus.
            if (Tdata.Tstate == SelleLin.TagX.E_procState.On)
                txtTerminal.BackColor = System.Drawing.Color.White;
            else
                txtTerminal.BackColor = System.Drawing.Color.LightGray;
        }

        private static void txtTerminal_Leave(object sender, EventArgs e)
        {
            txtTerminal.BackColor = System.Drawing.Color.LightGray;
        }

        private static void btnClear_Click(object sender, EventArgs e)
        {
            txtTerminal.Text = "";
            txtTerminal.Focus();
        }

        private static void btnSendByte_Click(object sender, EventArgs e)
        {
            byte inB;
            // Only decimal values from 0 to 255 parse as a byte.
            if (!byte.TryParse(txtSendByte.Text, out inB))
            {
                MessageBox.Show("Invalid Byte value");
                return;
            }

            QueSend.Enqueue(inB);
        }

        private static void btnClipboard_Click(object sender, EventArgs e)
        {
            Clipboard.Clear();
            if (txtTerminal.Text.Length > 0)
                Clipboard.SetText(txtTerminal.Text, TextDataFormat.Text);
            txtTerminal.Focus();
        }
        #endregion

        public static void ClearTerminal()
        {
            txtTerminal.InvokeIfRequired(() =>
            {
                txtTerminal.Text = "";
            });
        }

        public static TextBox[] txtPasteA = new TextBox[13];
        public static Button[] btnPasteA = new Button[13];

        private static void btnPaste_Click(object sender, EventArgs e) 
        {
            string keys = "";
            byte[] ba;
            // The sender is matched to a paste button by its position, and the text box at that
            // same index supplies the text.
            for (int i = 0; i < btnPasteA.Length; i++) if (sender == btnPasteA[i]) keys = txtPasteA[i].Text;
            if(keys == "") { MessageBox.Show("nothing to send"); return; }
            // The text is ASCII-encoded and each byte is queued separately.
            ba = System.Text.Encoding.ASCII.GetBytes(keys);
            foreach (byte b in ba)
            {
                QueSend.Enqueue(b);
            }
            if (chkSendEOL.Checked) sendEOL(EOL);
        }

        /// <summary>
        /// This default CheckBox is unchecked unless replaced, so paste buttons send no line ending
        /// by default.
        /// </summary>
        public static CheckBox chkSendEOL = new CheckBox();
        public static void LoadTxtCMS()
        {
           txtTerminal.InvokeIfRequired(() =>
           {
           });
        }

    }

}
