/*
 * Gives static access to a single SqualeManagerInterface set through setSqualeMgr. Each wrapper
 * forwards to the matching pcmm method and returns false when no manager is set or when the call
 * reports failure.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using log4net;
using log4net.Config;
using System.Web.Script.Serialization;


namespace AlsaVo
{
    public class UaLink
    {
        [DllImport("kernel32", EntryPoint = "GetTickCount64")]
        static extern ulong GetTickCount64();

        [DllImport("kernel32.dll", EntryPoint = "RtlFillMemory")]
        static extern void FillMemory(IntPtr destination, uint length, byte fill);

        public static UInt64 TimeOfNotificationSending;

        public static SqualeManagerInterface squaleMgr;


        public static void setSqualeMgr(SqualeManagerInterface mgr)
        {
            squaleMgr = mgr;
        }

        /// <summary>
        /// Returns true only when a manager is registered and it accepts the command.
        /// </summary>
        public static bool dtls_manager_cmd(int cmd, int param)
        {
            if (squaleMgr != null && squaleMgr.pcmmDtlsManagerCmd(cmd, param))
                return true;

            return false;
        }

        public static bool sendNotifAndSetTickCount(byte evtopcode, short objid, int index, byte[] value, uint contextorslidebarvalue, byte iRoutingCode)
        {
            // index is narrowed to a byte, so values above 255 wrap; 300, for example, becomes 44.
            if (squaleMgr != null && squaleMgr.pcmmNoeSndNotify(evtopcode, objid, (byte)index, value, contextorslidebarvalue, iRoutingCode) )
                return true;
            return false;
        }

        public static bool testSpeaker(bool start_test, byte[] devicename,byte[] soundpath)
        {
            if (squaleMgr != null && squaleMgr.pcmmTestSpeaker(start_test, devicename, soundpath) )
                return true;
            return false;
        }

        /// <summary>
        /// lppcmm is not forwarded; only start_test and devicename reach the manager.
        /// </summary>
        public static bool pcmm_test_microphone(IntPtr lppcmm, bool start_test, byte[] devicename)
        {
            if (squaleMgr != null && squaleMgr.pcmmTestMicrophone(start_test, devicename) )
                return true;
            return false;
        }
    }
}
