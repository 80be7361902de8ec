/*
 * Starts the SDK core in this process through its assembly entry point, then talks to it over a
 * loopback TCP socket in the way a softphone would, and checks the answers. CoreFixture first
 * points the data folder and the registry at a temporary folder and holds the port from the
 * shipped settings. It then starts the core on a background STA thread and polls the settings the
 * core stores until a Softphone can connect. Softphone serializes requests, splits what it
 * receives at zero bytes, and checks each Ack's ReqID and ReturnCode. The tests share this one
 * core and register under distinct names; some press buttons on the device that
 * CHeadsetDevice.open returns.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.Win32;
using Xunit;
using BravaRio;
using RalleVex;
using PelteZaSFSDKAppDefs;
using PelteZaSFSDKDataManager;
using PeltezaHeadset;

namespace BravaRio.Tests
{
    /// <summary>
    /// The SDK core, started once as the program starts it (its entry point with the start
    /// argument) on a thread of its own, with a data folder and a registry of its own. The port of
    /// the shipped settings is taken beforehand, so the core has to move to a free one.
    /// </summary>
    public class CoreFixture
    {
        /// <summary>
        /// Port read from the shipped settings file and held by m_hBusy, so the core has to choose
        /// another one.
        /// </summary>
        public readonly int BusyPort;
        /// <summary>
        /// Stays 0 until the polling loop connects; 0 after the loop means the core did not answer
        /// within 300 × 100 ms = 30 s.
        /// </summary>
        public readonly int Port;
        private readonly TcpListener m_hBusy;

        public CoreFixture()
        {
            // A new Guid in the "N" format gives each run its own folder, so settings from earlier
            // runs are never read.
            string l_hStrHome = Path.Combine(Path.GetTempPath(), "BravaRio.Tests-" + Guid.NewGuid().ToString("N"));
            // Both variables are set before the core thread starts, so the core's data folder and
            // its Mono registry fall under the temporary folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", l_hStrHome);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(l_hStrHome, "registry"));
            string l_hStrShipped = Path.Combine(Path.GetDirectoryName(typeof(CSDKCore).Assembly.Location), CSDKStringDefines.PDS_FILENAME);
            BusyPort = int.Parse(XDocument.Load(l_hStrShipped).Root.Element("XMLMsgListenerPort").Value);
            // If the port is already in use, the SocketException leaves the port busy anyway,
            // which is the state the test needs; m_hBusy then stays null.
            try
            {
                m_hBusy = new TcpListener(IPAddress.Loopback, BusyPort);
                m_hBusy.Start();
            }
            catch (SocketException)
            {
                // Busy already.
            }

            // IsBackground lets the test process exit while the core's entry point is still
            // running; SetApartmentState has to be called before Start.
            Thread l_hCore = new Thread(() => Start(CSDKStringDefines.SDK_CORE_COMMANDLINE_ARGUMENT)) { IsBackground = true };
            l_hCore.SetApartmentState(ApartmentState.STA);
            l_hCore.Start();
            // Each try reads the port that the core stored in the user's settings file and
            // connects to it. A missing file, a parse error, a refused connection or a receive
            // timeout all land in the catch, and the loop tries again.
            for (int i = 0; i < 300 && 0 == Port; i++)
            {
                Thread.Sleep(100);
                try
                {
                    int l_nStored = int.Parse(XDocument.Load(CSDKDataManager.getPDSFileName()).Root.Element("XMLMsgListenerPort").Value);
                    // The Softphone constructor returns only after EvtSocketConnected, so Port is
                    // set only once the core answers; with no SFID, disposing it just closes the
                    // socket.
                    using (new Softphone(l_nStored))
                    {
                        Port = l_nStored;
                    }
                }
                catch (Exception)
                {
                    // Not up yet.
                }
            }
        }

        /// <summary>
        /// The arguments array is wrapped in an object[] so that it reaches the entry point as its
        /// one string[] parameter; the returned value is cast to the int exit code.
        /// </summary>
        public static int Start(params string[] f_hArgs)
        {
            return (int)typeof(CSDKCore).Assembly.EntryPoint.Invoke(null, new object[] { f_hArgs });
        }
    }

    /// <summary>
    /// A softphone on a loopback socket: it sends the request classes through their own send
    /// (XmlSerializer) and reads what the core sends (messages end with zero bytes).
    /// </summary>
    public sealed class Softphone : IDisposable
    {
        private readonly Socket m_hSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        /// <summary>
        /// Text received after the end of the last parsed message, kept for the next Expect.
        /// </summary>
        private string m_hStrReceived = string.Empty;
        /// <summary>
        /// Incremented before use, so the first ReqID is "1".
        /// </summary>
        private int m_nReqID;
        public string SFID = string.Empty;

        public Softphone(int f_nPort)
        {
            // A Receive with no data for 10 s throws, so a missing event fails the test instead of
            // hanging it.
            m_hSocket.ReceiveTimeout = 10000;
            m_hSocket.Connect(IPAddress.Loopback, f_nPort);
            Expect("EvtSocketConnected");
        }

        public string ReqID()
        {
            return (++m_nReqID).ToString();
        }

        public void Send(IXMLMessageInterface f_hMessage)
        {
            string l_hStrMessage = null;
            // send fills l_hStrMessage, which becomes the assertion's message when send returns
            // false.
            Assert.True(f_hMessage.send(m_hSocket, ref l_hStrMessage), l_hStrMessage);
        }

        public void SendRaw(string f_hStrText)
        {
            m_hSocket.Send(Encoding.UTF8.GetBytes(f_hStrText));
        }

        /// <summary>
        /// Drops leading zero bytes, reads until a zero appears, parses the text before it and
        /// keeps the rest. For example, "&lt;A/&gt;\0\0&lt;B/&gt;" yields &lt;A/&gt; and keeps
        /// "\0\0&lt;B/&gt;", which the next call trims to "&lt;B/&gt;" before it reads on.
        /// </summary>
        public XElement Expect(string f_hStrName)
        {
            int l_nEnd;
            string l_hStrText = m_hStrReceived.TrimStart('\0');
            while ((l_nEnd = l_hStrText.IndexOf('\0')) < 0)
            {
                byte[] l_abyBuffer = new byte[4096];
                int l_nCount = m_hSocket.Receive(l_abyBuffer);
                // Receive returns 0 only when the core has closed the connection.
                if (0 == l_nCount)
                {
                    throw new EndOfStreamException();
                }
                l_hStrText += Encoding.UTF8.GetString(l_abyBuffer, 0, l_nCount);
            }
            m_hStrReceived = l_hStrText.Substring(l_nEnd);
            XElement l_hMessage = XDocument.Parse(l_hStrText.Substring(0, l_nEnd)).Root;
            // The message is consumed before its name is checked, so an unexpected message fails
            // the test.
            Assert.Equal(f_hStrName, l_hMessage.Name.LocalName);
            return l_hMessage;
        }

        /// <summary>
        /// Sends a request and reads its Ack: the name, the request ID and the return code.
        /// </summary>
        public XElement Ack(IXMLMessageInterface f_hRequest, string f_hStrAckName, ReturnCode f_eCode = ReturnCode.VSF_SUCCESS)
        {
            Send(f_hRequest);
            XElement l_hAck = Expect(f_hStrAckName);
            // Reflection reads the public field m_hStrRequestId, so every request type passed here
            // needs a field with that name.
            Assert.Equal((string)f_hRequest.GetType().GetField("m_hStrRequestId").GetValue(f_hRequest), (string)l_hAck.Element("ReqID"));
            Assert.Equal((int)f_eCode, (int)l_hAck.Element("ReturnCode"));
            return l_hAck;
        }

        public Softphone Register(string f_hStrName, ReturnCode f_eCode = ReturnCode.VSF_SUCCESS)
        {
            CReqEstablishConnection l_hRequest = new CReqEstablishConnection();
            l_hRequest.setRequestID(ReqID());
            l_hRequest.setSoftphoneName(f_hStrName);
            // Returns this so that calls can be chained, e.g. new
            // Softphone(port).Register(name).LogIn().
            SFID = (string)Ack(l_hRequest, "AckEstablishConnection", f_eCode).Element("SFID");
            return this;
        }

        public Softphone LogIn()
        {
            // The tests also use this as a round trip: when its Ack arrives, the core has answered
            // a request sent after anything sent before it.
            Ack(new CReqSFLoggedIn { m_hStrSoftPhoneId = SFID, m_hStrRequestId = ReqID() }, "AckSFLoggedIn");
            return this;
        }

        /// <summary>
        /// Closes the socket without a terminate request, so the core sees the connection close
        /// while the softphone is still registered.
        /// </summary>
        public void Drop()
        {
            m_hSocket.Close();
        }

        public void Dispose()
        {
            // Sends a terminate request only when the softphone registered and its socket is still
            // open; after Drop, or when no SFID came back, Dispose only closes.
            if (!string.IsNullOrEmpty(SFID) && m_hSocket.Connected)
            {
                Ack(new CReqTerminateConnection { m_hStrSoftPhoneId = SFID, m_hStrRequestId = ReqID() }, "AckTerminateConnection");
            }
            m_hSocket.Close();
        }
    }

    public class CoreTests : IClassFixture<CoreFixture>
    {
        private readonly CoreFixture m_hCore;

        public CoreTests(CoreFixture f_hCore)
        {
            m_hCore = f_hCore;
        }

        private static CHeadsetDevice Headset
        {
            // Calls open on every access, so each use gets whatever open returns at that time.
            get { return CHeadsetDevice.open(); }
        }

        [Fact]
        public void P1_1_StartRefusesWrongArgumentRunsOnceAndMovesOffABusyPort()
        {
            // Both wrong starts return 0, and each one adds one "Incorrect start parameters." line
            // to the exception log, so the count is 2.
            Assert.Equal(0, CoreFixture.Start("-wrong"));
            Assert.Equal(0, CoreFixture.Start());
            Assert.Equal(2, Regex.Matches(File.ReadAllText(CSDKCoreAuxFuncns.getExceptionLogFileName()), "Incorrect start parameters.").Count);

            // The running core holds the mutex, so a second start returns at once.
            Task<int> l_hSecond = Task.Run(() => CoreFixture.Start(CSDKStringDefines.SDK_CORE_COMMANDLINE_ARGUMENT));
            // True only if the second start returned within 10 s while the fixture's core was
            // still running.
            Assert.True(l_hSecond.Wait(10000));

            // The settings were copied for the user; the free port taken instead of the busy one is
            // stored where the readers read it, and served.
            Assert.NotEqual(0, m_hCore.Port);
            Assert.NotEqual(m_hCore.BusyPort, m_hCore.Port);
            // The port that the settings readers return must be the one the fixture connected to.
            Assert.Equal(m_hCore.Port, CSDKCoreAuxFuncns.getPortNumberForCore());
        }

        [Fact]
        public void P1_2_RegisterAndUnregisterKeepTheListAndTheInfoFile()
        {
            string l_hStrSFID;
            using (Softphone l_hSP = new Softphone(m_hCore.Port).Register("SP-Register"))
            {
                l_hStrSFID = l_hSP.SFID;
                Assert.Contains(string.Format("ID=\"{0}\" Name=\"SP-Register\"", l_hStrSFID), File.ReadAllText(CSDKCoreAuxFuncns.getVSFInfoFileName()));
                using (Softphone l_hSameName = new Softphone(m_hCore.Port))
                {
                    // A second connection under the same name is refused with
                    // VSF_SOFTPHONE_ALREADY_REGISTERED.
                    l_hSameName.Register("SP-Register", ReturnCode.VSF_SOFTPHONE_ALREADY_REGISTERED);
                }
            }
            // Disposing the outer softphone sent the terminate request, which has to remove its
            // entry from the info file.
            Assert.DoesNotContain(string.Format("ID=\"{0}\"", l_hStrSFID), File.ReadAllText(CSDKCoreAuxFuncns.getVSFInfoFileName()));
        }

        [Fact]
        public void MistakesAreAnsweredWithTheirReturnCodes()
        {
            using (Softphone l_hSP = new Softphone(m_hCore.Port).Register("SP-Mistakes"))
            {
                // An empty request ID is answered with VSF_INVALID_REQUEST_ID; Ack compares the
                // ack's ReqID with that empty string.
                l_hSP.Ack(new CReqSFLoggedIn { m_hStrSoftPhoneId = l_hSP.SFID, m_hStrRequestId = "" }, "AckSFLoggedIn", ReturnCode.VSF_INVALID_REQUEST_ID);
                // "999" stands for a softphone ID the core never issued here.
                l_hSP.Ack(new CReqSFLoggedIn { m_hStrSoftPhoneId = "999", m_hStrRequestId = l_hSP.ReqID() }, "AckSFLoggedIn", ReturnCode.VSF_INVALID_SOFTPHONE_ID);
            }
        }

        [Fact]
        public void SoftphoneWhoseConnectionCloseIsDroppedAndCanRegisterAgain()
        {
            new Softphone(m_hCore.Port).Register("SP-Lost").Drop();
            // Retries for up to 50 × 100 ms = 5 s, each time on a fresh connection with request ID
            // "1", until the core has noticed the close and frees the name.
            for (int i = 0; i < 50; i++)
            {
                Thread.Sleep(100);
                using (Softphone l_hAgain = new Softphone(m_hCore.Port))
                {
                    CReqEstablishConnection l_hRequest = new CReqEstablishConnection();
                    l_hRequest.setRequestID("1");
                    l_hRequest.setSoftphoneName("SP-Lost");
                    l_hAgain.Send(l_hRequest);
                    XElement l_hAck = l_hAgain.Expect("AckEstablishConnection");
                    // The ReturnCode is read directly rather than through Ack, so a refusal leads
                    // to another try instead of a failed test; on success the SFID is kept so that
                    // Dispose unregisters the name.
                    if (0 == (int)l_hAck.Element("ReturnCode"))
                    {
                        l_hAgain.SFID = (string)l_hAck.Element("SFID");
                        return;
                    }
                }
            }
            // Reached only when every one of the 50 tries was refused.
            Assert.True(false, "the closed softphone stayed registered");
        }

        [Fact]
        public void RequestsAreAnsweredHoweverTheChunksCutThem()
        {
            using (Softphone l_hSP = new Softphone(m_hCore.Port).Register("SP-Chunk"))
            {
                CReqSFLoggedIn l_hIn = new CReqSFLoggedIn { m_hStrSoftPhoneId = l_hSP.SFID, m_hStrRequestId = "in" };
                CReqSFLoggedOut l_hOut = new CReqSFLoggedOut { m_hStrSoftPhoneId = l_hSP.SFID, m_hStrRequestId = "out" };
                // Four zero bytes end each serialized request, the same framing the core uses for
                // its messages.
                string l_hStrIn = Encoding.UTF8.GetString(CXMLUtilities.serializeObject(l_hIn, typeof(CReqSFLoggedIn)).ToArray()) + "\0\0\0\0";
                string l_hStrOut = Encoding.UTF8.GetString(CXMLUtilities.serializeObject(l_hOut, typeof(CReqSFLoggedOut)).ToArray()) + "\0\0\0\0";
                // Two in one chunk.
                l_hSP.SendRaw(l_hStrIn + l_hStrOut);
                Assert.Equal("in", (string)l_hSP.Expect("AckSFLoggedIn").Element("ReqID"));
                Assert.Equal("out", (string)l_hSP.Expect("AckSFLoggedOut").Element("ReqID"));
                // One over two chunks after a message that can't be read, then one after stray text.
                l_hSP.SendRaw("<ReqUnknown xmlns=\"x\" />\0\0\0\0");
                // The pauses make it likely that the two halves, cut at character 60, arrive in
                // separate reads.
                Thread.Sleep(300);
                l_hSP.SendRaw(l_hStrIn.Substring(0, 60));
                Thread.Sleep(300);
                l_hSP.SendRaw(l_hStrIn.Substring(60));
                Assert.Equal("in", (string)l_hSP.Expect("AckSFLoggedIn").Element("ReqID"));
                // Text before the message has to be skipped, and the message after it still
                // answered.
                l_hSP.SendRaw("stray" + l_hStrOut);
                Assert.Equal("out", (string)l_hSP.Expect("AckSFLoggedOut").Element("ReqID"));
            }
        }

        [Fact]
        public void P1_3_LoggedInSoftphoneGetsTheHeadsetUntilLoggedOut()
        {
            using (Softphone l_hSP = new Softphone(m_hCore.Port).Register("SP-Login"))
            {
                l_hSP.LogIn();
                // Only a logged-in softphone receives this event.
                Headset.press("Redial");
                l_hSP.Expect("EvtRedialLastUser");
                l_hSP.Ack(new CReqSFLoggedOut { m_hStrSoftPhoneId = l_hSP.SFID, m_hStrRequestId = l_hSP.ReqID() }, "AckSFLoggedOut");
            }
        }

        [Fact]
        public void P1_4_LoggingOnAndOffIntoAFolderNotYetMade()
        {
            // The folder does not exist yet, so enabling logging has to create it; the folder is
            // deleted recursively at the end.
            string l_hStrLog = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "SDK.log");
            using (Softphone l_hSP = new Softphone(m_hCore.Port).Register("SP-Logging"))
            {
                l_hSP.Ack(new CReqEnableLogging { m_hStrSoftPhoneId = l_hSP.SFID, m_hStrRequestId = l_hSP.ReqID(), m_hStrLogFileName = l_hStrLog }, "AckEnableLogging");
                l_hSP.Ack(new CReqDisableLogging { m_hStrSoftPhoneId = l_hSP.SFID, m_hStrRequestId = l_hSP.ReqID() }, "AckDisableLogging");
                Assert.Contains("ReqEnableLogging", File.ReadAllText(l_hStrLog));
                // After logging is disabled, the LogIn round trip must leave the file size
                // unchanged.
                long l_nSize = new FileInfo(l_hStrLog).Length;
                l_hSP.LogIn();
                Assert.Equal(l_nSize, new FileInfo(l_hStrLog).Length);
            }
            Directory.Delete(Path.GetDirectoryName(l_hStrLog), true);
        }

        [Fact]
        public void P1_5_CallReportsAreAcknowledgedAndTheCallListFollows()
        {
            using (Softphone l_hSP = new Softphone(m_hCore.Port).Register("SP-Calls"))
            {
                string l_hStrSF = l_hSP.SFID;
                Func<XElement, string> callID = l_hAck => (string)l_hAck.Element("CallID");
                Func<XElement, string> confID = l_hAck => (string)l_hAck.Element("ConfID");

                Assert.Equal("c1", callID(l_hSP.Ack(new CReqIncomingCall { m_hStrSoftPhoneId = l_hStrSF, m_hStrRequestId = l_hSP.ReqID(), m_hStrCallID = "c1" }, "AckIncomingCall")));
                // A first incoming call is acknowledged with the same AckIncomingCall, and a DND
                // accept below with AckInCallAccepted.
                Assert.Equal("c2", callID(l_hSP.Ack(new CReqFirstIncomingCall { m_hStrSoftPhoneId = l_hStrSF, m_hStrRequestId = l_hSP.ReqID(), m_hStrCallID = "c2" }, "AckIncomingCall")));
                Assert.Equal("c1", callID(l_hSP.Ack(new CReqInCallAccepted { m_hStrSoftPhoneId = l_hStrSF, m_hStrRequestId = l_hSP.ReqID(), m_hStrCallID = "c1" }, "AckInCallAccepted")));
                Assert.Equal("c2", callID(l_hSP.Ack(new CReqInDNDCallAccepted { m_hStrSoftPhoneId = l_hStrSF, m_hStrRequestId = l_hSP.ReqID(), m_hStrCallID = "c2" }, "AckInCallAccepted")));
                Assert.Equal("c1", callID(l_hSP.Ack(new CReqCallHeld { m_hStrSoftPhoneId = l_hStrSF, m_hStrRequestId = l_hSP.ReqID(), m_hStrCallID = "c1" }, "AckCallHeld")));
                // c1 is held, c2 in call: the headset's buttons find them so.
                Headset.press("Resume");
                Assert.Equal("c1", (string)l_hSP.Expect("EvtHeldCallResumed").Element("CallID"));
                Headset.press("End");
                Assert.Equal("c2", (string)l_hSP.Expect("EvtCallEnded").Element("CallID"));
                Assert.Equal("c1", callID(l_hSP.Ack(new CReqHeldCallResumed { m_hStrSoftPhoneId = l_hStrSF, m_hStrRequestId = l_hSP.ReqID(), m_hStrCallID = "c1" }, "AckHeldCallResumed")));
                Assert.Equal("c1", callID(l_hSP.Ack(new CReqCallEnded { m_hStrSoftPhoneId = l_hStrSF, m_hStrRequestId = l_hSP.ReqID(), m_hStrCallID = "c1" }, "AckCallEnded")));
                Assert.Equal("c2", callID(l_hSP.Ack(new CReqCallFailed { m_hStrSoftPhoneId = l_hStrSF, m_hStrRequestId = l_hSP.ReqID(), m_hStrCallID = "c2" }, "AckCallFailed")));
                Assert.Equal("c3", callID(l_hSP.Ack(new CReqIncomingCall { m_hStrSoftPhoneId = l_hStrSF, m_hStrRequestId = l_hSP.ReqID(), m_hStrCallID = "c3" }, "AckIncomingCall")));
                Assert.Equal("c3", callID(l_hSP.Ack(new CReqInCallRejected { m_hStrSoftPhoneId = l_hStrSF, m_hStrRequestId = l_hSP.ReqID(), m_hStrCallID = "c3" }, "AckInCallRejected")));
                Assert.Equal("c4", callID(l_hSP.Ack(new CReqOutgoingCall { m_hStrSoftPhoneId = l_hStrSF, m_hStrRequestId = l_hSP.ReqID(), m_hStrCallID = "c4" }, "AckOutgoingCall")));
                Assert.Equal("c4", callID(l_hSP.Ack(new CReqOutCallAccepted { m_hStrSoftPhoneId = l_hStrSF, m_hStrRequestId = l_hSP.ReqID(), m_hStrCallID = "c4" }, "AckOutCallAccepted")));
                Assert.Equal("c4", callID(l_hSP.Ack(new CReqCallEnded { m_hStrSoftPhoneId = l_hStrSF, m_hStrRequestId = l_hSP.ReqID(), m_hStrCallID = "c4" }, "AckCallEnded")));
                Assert.Equal("c5", callID(l_hSP.Ack(new CReqOutgoingCall { m_hStrSoftPhoneId = l_hStrSF, m_hStrRequestId = l_hSP.ReqID(), m_hStrCallID = "c5" }, "AckOutgoingCall")));
                Assert.Equal("c5", callID(l_hSP.Ack(new CReqOutCallRejected { m_hStrSoftPhoneId = l_hStrSF, m_hStrRequestId = l_hSP.ReqID(), m_hStrCallID = "c5" }, "AckOutCallRejected")));
                Assert.Equal("k1", confID(l_hSP.Ack(new CReqStartConfCall { m_hStrSoftPhoneId = l_hStrSF, m_hStrRequestId = l_hSP.ReqID(), m_hStrConfID = "k1" }, "AckStartConfCall")));
                Assert.Equal("k1", confID(l_hSP.Ack(new CReqConfCallOnHold { m_hStrSoftPhoneId = l_hStrSF, m_hStrRequestId = l_hSP.ReqID(), m_hStrConfID = "k1" }, "AckConfCallOnHold")));
                Assert.Equal("k1", confID(l_hSP.Ack(new CReqHeldConfCallResumed { m_hStrSoftPhoneId = l_hStrSF, m_hStrRequestId = l_hSP.ReqID(), m_hStrConfID = "k1" }, "AckHeldConfCallResumed")));
                // Only the conference is left in call.
                Headset.press("End");
                Assert.Equal("k1", (string)l_hSP.Expect("EvtCallEnded").Element("ConfID"));
                Assert.Equal("k1", confID(l_hSP.Ack(new CReqEndConfCall { m_hStrSoftPhoneId = l_hStrSF, m_hStrRequestId = l_hSP.ReqID(), m_hStrConfID = "k1" }, "AckEndConfCall")));
                XElement l_hDevice = l_hSP.Ack(new CReqActiveDeviceChanged { m_hStrSoftPhoneId = l_hStrSF, m_hStrRequestId = l_hSP.ReqID(), m_hStrHSPath = "p", m_hStrHSStatus = "1" }, "AckActiveDeviceChanged");
                // The ack returns the path it was sent as HeadsetPath.
                Assert.Equal("p", (string)l_hDevice.Element("HeadsetPath"));

                // No call is left: End finds nothing, so the next event is the redial's.
                l_hSP.LogIn();
                Headset.press("End");
                Headset.press("Redial");
                l_hSP.Expect("EvtRedialLastUser");
            }
        }

        [Fact]
        public void P1_6_MuteAndUnmuteTheHeadset()
        {
            using (Softphone l_hSP = new Softphone(m_hCore.Port).Register("SP-Mute"))
            {
                l_hSP.Ack(new CReqMuteHeadset { m_hStrSoftPhoneId = l_hSP.SFID, m_hStrRequestId = l_hSP.ReqID() }, "AckMuteHeadset");
                // Reads the mute state from the headset itself, not from the ack.
                Assert.True(Headset.isMuted());
                l_hSP.Ack(new CReqUnmuteHeadset { m_hStrSoftPhoneId = l_hSP.SFID, m_hStrRequestId = l_hSP.ReqID() }, "AckUnmuteHeadset");
                Assert.False(Headset.isMuted());
            }
        }

        [Fact]
        public void P1_7_HeadsetButtonsBecomeEventsAndResponsesAreMatched()
        {
            using (Softphone l_hSP = new Softphone(m_hCore.Port).Register("SP-Headset").LogIn())
            {
                // Headset events carry this path as HeadsetPath.
                string l_hStrPath = Headset.m_hStrPath;

                Headset.press("Unplug");
                l_hSP.Expect("EvtHeadsetDisconnected");
                Headset.press("Plug");
                Assert.Equal(l_hStrPath, (string)l_hSP.Expect("EvtHeadsetConnected").Element("HeadsetPath"));
                // After the plug event, the core asks the softphone for its mute status under an
                // ID.
                string l_hStrID = (string)l_hSP.Expect("EvtGetSFMuteStatus").Element("IDForResponse");
                // The mute status counts only under the ID of the question.
                l_hSP.Send(new CRespSFMuteStatus { m_hStrSoftPhoneId = l_hSP.SFID, m_hStrIDForResponse = l_hStrID + "0", m_boMute = true });
                l_hSP.LogIn();
                Assert.False(Headset.isMuted());
                l_hSP.Send(new CRespSFMuteStatus { m_hStrSoftPhoneId = l_hSP.SFID, m_hStrIDForResponse = l_hStrID, m_boMute = true });
                l_hSP.LogIn();
                Assert.True(Headset.isMuted());
                Headset.press("Unmute");
                l_hSP.Expect("EvtUnmuteSoftphone");
                Assert.False(Headset.isMuted());
                Headset.press("Mute");
                l_hSP.Expect("EvtMuteSoftphone");
                Headset.press("Unmute");
                l_hSP.Expect("EvtUnmuteSoftphone");

                l_hSP.Ack(new CReqIncomingCall { m_hStrSoftPhoneId = l_hSP.SFID, m_hStrRequestId = l_hSP.ReqID(), m_hStrCallID = "c7" }, "AckIncomingCall");
                // With c7 ringing, going off hook accepts it.
                Headset.press("OffHook");
                Assert.Equal("c7", (string)l_hSP.Expect("EvtInCallAcceptedOnOffhook").Element("CallID"));
                Headset.press("Reject");
                Assert.Equal(l_hStrPath, (string)l_hSP.Expect("EvtInCallRejected").Element("HeadsetPath"));
                Headset.press("Accept");
                XElement l_hAccepted = l_hSP.Expect("EvtInCallAccepted");
                Assert.Equal("c7", (string)l_hAccepted.Element("CallID"));
                Assert.Equal(l_hStrPath, (string)l_hAccepted.Element("HeadsetPath"));
                l_hSP.Ack(new CReqInCallAccepted { m_hStrSoftPhoneId = l_hSP.SFID, m_hStrRequestId = l_hSP.ReqID(), m_hStrCallID = "c7" }, "AckInCallAccepted");
                Headset.press("Hold");
                Assert.Equal("c7", (string)l_hSP.Expect("EvtCallOnHold").Element("CallID"));
                Headset.press("OnHook");
                Assert.Equal("c7", (string)l_hSP.Expect("EvtCallEnded").Element("CallID"));

                // Without a call, off-hook and redial ask the softphone, which answers by the ID.
                Headset.press("OffHook");
                l_hSP.Send(new CRespOffHook { m_hStrSoftPhoneId = l_hSP.SFID, m_hStrIDForResponse = (string)l_hSP.Expect("EvtOffHook").Element("IDForResponse") });
                Headset.press("Redial");
                l_hSP.Send(new CRespRedialLastUser { m_hStrSoftPhoneId = l_hSP.SFID, m_hStrIDForResponse = (string)l_hSP.Expect("EvtRedialLastUser").Element("IDForResponse") });
                Headset.press("OnHook");
                l_hSP.Expect("EvtOnHook");
            }
        }

        [Fact]
        public void P1_8_HeadsetUtilityOlderThanTheSDKNeedsIsNotSupported()
        {
            // CreateSubKey opens the key or creates it, here in the registry folder the fixture
            // set.
            using (RegistryKey l_hHSU = Registry.LocalMachine.CreateSubKey(CSDKStringDefines.PELTEZA_REGISTRY_KEY_PATH + CSDKStringDefines.HSU_CONFIGS_REGISTRY_KEY_PATH))
            using (RegistryKey l_hSDK = Registry.LocalMachine.CreateSubKey(CSDKStringDefines.PELTEZA_REGISTRY_KEY_PATH + CSDKStringDefines.SFSDK_CONFIGS_REGISTRY_KEY_PATH))
            {
                l_hSDK.SetValue(CSDKStringDefines.SFSDK_REGISTRY_KEY_MIN_HSU_VERSION_SUPPORTED, "2.4");
                l_hHSU.SetValue(CSDKStringDefines.HSU_REGISTRY_KEY_CURRENT_VERSION, "2.3");
                Assert.False(CSDKCoreAuxFuncns.isSDKSupportedByHSU());
                // 2.3 is below the minimum of 2.4, while 2.10 passes, so versions are compared
                // part by part as numbers (10 > 4) and not as text.
                l_hHSU.SetValue(CSDKStringDefines.HSU_REGISTRY_KEY_CURRENT_VERSION, "2.10");
                Assert.True(CSDKCoreAuxFuncns.isSDKSupportedByHSU());
            }
        }
    }
}
