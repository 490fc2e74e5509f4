/*
 * Carries instrument traffic through a VISA message-based session opened from the connection
 * string. Every read and write uses the session that Open stores. Close disposes it and sets it to
 * null, which is what IsOpen checks.
 */
using SelleLin;
using System;
using NationalInstruments.VisaNS;

namespace SelleLin
{
    public class Com_VISA : ComV1
    {

        MessageBasedSession mbSession;

        public override int BytesAtPort()
        {
            return 0;
        }

        public override void ClearRx()
        {

        }

        public override void Close()
        {
            if (mbSession != null) mbSession.Dispose();
            mbSession = null;
        }

        public override bool IsOpen()
        {
            return mbSession != null;
        }

        public override int Open(ComConnectV1 connect)
        {

            Close();
            mbSession = (MessageBasedSession)ResourceManager.GetLocalManager().Open(connect.ConnectString);
            // 1000 ms stays the timeout until Read sets a different one, and that value then
            // remains for later calls.
            mbSession.Timeout = 1000;
            return 0;
        }

        public override bool Read(ref byte[] rdbuf, int timeout_ms)
        {
            if (!IsOpen()) return false;
            mbSession.Timeout = timeout_ms;
            // rdbuf is replaced by the array the session returns rather than filled in place.
            rdbuf = mbSession.ReadByteArray(rdbuf.Length);
            return true;
        }

        public override string ReadLn()
        {
            if (!IsOpen()) return null;
            String str;
            try
            {
                str = mbSession.ReadString();
            }
            catch
            {
                // A failed read gives an empty string, while a closed session gives null.
                str = "";
            }
            return str;
        }

        public override int WriteLn(string str)
        {
            // The newline is appended here, and 0 is returned once the write call completes.
            mbSession.Write(str + "\n");
            return 0;
        }

        public override int Write(string str)
        {
            mbSession.Write(str);
            return 0;
        }

        public override int Write(byte[] data)
        {
            mbSession.Write(data);
            return 0;
        }

        public override string Read(int count)
        {
            return System.Text.Encoding.ASCII.GetString(mbSession.ReadByteArray(count));
        }

        public override byte[] ReadByte(int count)
        {
            return mbSession.ReadByteArray(count);
        }
    }
}
