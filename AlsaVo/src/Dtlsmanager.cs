/*
 * Declares four bool-returning commands, and sequential structs mirroring the arguments of
 * pcmmDtlsManagerCmd, pcmmNoeSndNotify and pcmmTestSpeaker, with IntPtr where those calls take
 * byte arrays.
 */
using System;
using System.Runtime.InteropServices;

namespace AlsaVo
{
    public interface SqualeManagerInterface
    {
        bool pcmmNoeSndNotify(byte evtopcode, short objid, byte index,
                                          byte[] value, uint contextorslidebarvalue, byte iRoutingCode);
        bool pcmmDtlsManagerCmd(int cmd, int param);
        bool pcmmTestSpeaker(bool start_test, byte[] devicename, byte[] soundpath);
        bool pcmmTestMicrophone(bool start_test, byte[] devicename);

    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct DtlsMsgStruct
    {
        public int cmd;
        public int param;
    }

    /// <summary>
    /// Sequential layout puts objid at 2 after a padding byte, contextorslidebarvalue at 8,
    /// iRoutingCode at 12 and value at 16: 20 bytes in a 32-bit process, 24 with 8-byte pointers.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct UaLinkMsgStruct
    {
        public byte evtopcode;           // evtopcode for noeSndNotify
        public short objid;           // objid for noeSndNotify
        public byte index;           // index for noeSndNotify
        public uint contextorslidebarvalue;           // contextorslider for noeSndNotify
        public byte iRoutingCode;           // iRoutingcode for noeSndNotify
        public IntPtr value;          // char* value for noeSndNotify
    }


    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct TestSpeakerStruct
    {
        /// <summary>
        /// Without MarshalAs this bool marshals as a 4-byte BOOL, so devicename sits at 4, or 8
        /// with 8-byte pointers.
        /// </summary>
        public bool start_test;          // TrueFalse to start or stop TestSpeaker
        public IntPtr devicename;
        public IntPtr soundpath;
    }
}
