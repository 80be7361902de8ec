/*
 * Plain holder for four integer fields, each starting at zero.
 */
using System.Diagnostics;
using System.Threading;


namespace AlsaVo
{
    public class ProcessInfo
    {
        public int Process = 0;
        public int Thread = 0;
        public int ProcessID = 0;
        public int ThreadID = 0;

    }
}
