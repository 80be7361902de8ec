using System;
using System.IO;

namespace AlsaVo
{
    /**
     *	\brief		Placeholder for trace log management.
     *	\details	All methods currently do nothing.
     */

    public class NOETrace
    {
        private FileStream _s; /*!<The file (not used)*/
        private bool isOpened; /*!<Is the file opened (not used)*/

        /**
         *	\brief		Does nothing.
         *	\param [in]	msg   String to log (not used)
         */
        public void add_trace(string msg)
        {
        }
        /**
         *	\brief		Constructor
         *	\details	Constructor. Doesn't do anything.
         *	\param [in]	filename   Name of the file (not used)
         */
        public NOETrace(string filename)
        {
        }
        /**
         *	\brief		Does nothing.
         */
        public void close()
        {
          
        }

        /**
         *	\brief		This function is a destructor
         *	\details	This function is a destructor. Doesn't do anything.
         */
        ~NOETrace()
        {   
        }

        /// <summary>
        /// The logger is named after NOETrace, but none of its methods write to it. add_trace,
        /// close and the finalizer all leave the file and the logger untouched.
        /// </summary>
        private static log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
