/*
 * Numbers the audiohandset_action_code values from 0 in declared order, so AUDIOHANDSET_INIT is 0
 * and AUDIOHANDSET_NOTIFY_MIC_MUTE is 5; inserting a member renumbers every one after it.
 */
using System.IO.Pipes;

using System.Security.Principal;

using System.ServiceProcess;


using System.Windows.Forms;
using System.Configuration.Install;

using Microsoft.Toolkit.Uwp.Notifications; // Notifications library

using System.Drawing.Imaging;
using System.Net.Sockets;
using System.Security.Cryptography;


namespace VVXServer
{
	enum audiohandset_action_code {
		AUDIOHANDSET_INIT = 0,
		AUDIOHANDSET_ACTIVATE ,
		AUDIOHANDSET_DESTROY,
		AUDIOHANDSET_NOTIFY_CALL_CHANGE,
		AUDIOHANDSET_NOTIFY_RINGING_CHANGE,
		AUDIOHANDSET_NOTIFY_MIC_MUTE
	};
}
