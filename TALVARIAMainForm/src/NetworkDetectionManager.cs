/*
 * Exposes a native network-availability library to managed code through P/Invoke, and defines
 * integer constants that are powers of two so they combine as bit flags.
 */
using System;

namespace TALVARIAMainForm
{
    class NetworkDetectionManager
    {
        /// <summary>
        /// Cdecl must match how the native exports are built, or the stack is corrupted on return.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("NetworkAvailabilityDetection.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void init(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("NetworkAvailabilityDetection.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void startDetectingChanges();

        [System.Runtime.InteropServices.DllImport("NetworkAvailabilityDetection.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void stopDetectingChanges();

        /// <summary>
        /// Boolean returns use default marshalling, a four-byte Win32 BOOL where any nonzero value
        /// reads true.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("NetworkAvailabilityDetection.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern Boolean isNetworkConnected();

        [System.Runtime.InteropServices.DllImport("NetworkAvailabilityDetection.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern Boolean getNetworkLastStatus();
    }

    public class PcmmConsts
    {
        /// <summary>
        /// DTLS and file-type values occupy bits 0 to 6 without overlap, so one int holds both,
        /// e.g. 4 | 32 = 36.
        /// </summary>
        public const int DTLS_CERTMGR_NO_DTLS = 1;
        public const int DTLS_CERTMGR_NOT_SET = 2;
        public const int DTLS_CERTMGR_SET_INTERNAL = 4;
        public const int DTLS_CERTMGR_SET_SYSTEM = 8;
        public const int LANPBX_FILE_TYPE = 16;
        public const int BIN_FILE_TYPE = 32;
        public const int START_FILE_TYPE = 64;
        /// <summary>
        /// These reuse 1, 2 and 4, so they cannot share a field with the DTLS values.
        /// </summary>
        public const int TFTP_FIRST_BIT = 1;
        public const int HTTPS_FIRST_BIT = 2;
        public const int TFTP_SECOND_BIT = 4;
    }

}
