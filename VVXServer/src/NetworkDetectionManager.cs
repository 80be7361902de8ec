/*
 * Declares entry points into a native network-availability library, so managed code can initialise
 * it with a handle, start and stop change detection, and query the connection state.
 */
using System;
using System.Runtime.InteropServices;

namespace VVXServer
{
    /// <summary>
    /// All five imports load the same DLL from the squalelibs subfolder path and use the Cdecl
    /// convention; the int results are returned unconverted.
    /// </summary>
    class NetworkDetectionManager
    {
        [DllImport("squalelibs\\NetworkAvailabilityDetection.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void init(IntPtr handle);

        [DllImport("squalelibs\\NetworkAvailabilityDetection.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void startDetectingChanges();

        [DllImport("squalelibs\\NetworkAvailabilityDetection.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void stopDetectingChanges();

        [DllImport("squalelibs\\NetworkAvailabilityDetection.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int isNetworkConnected();

        [DllImport("squalelibs\\NetworkAvailabilityDetection.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getNetworkLastStatus();
    }
}
