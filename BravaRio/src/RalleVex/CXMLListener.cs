/*
 * Runs a TCP server on the address in CSDKStringDefines.LOCALHOST_IP_ADDRESS that takes XML
 * messages from several clients and hands them to an IXMLServerEventListener on the thread that
 * owns this form's window. Accepts and receives run as asynchronous callbacks on pool threads.
 * Each received chunk is queued in a locked shared list and a private window message is posted, so
 * WndProc, processMessage and most calls into the listener object run on the UI thread.
 * processMessage joins each chunk to that client's leftover text, cuts out complete root elements,
 * finds each root name, deserializes the element to a matching message class, classifies it and
 * passes it on. Closed or failed connections reach the UI thread the same way, through a second
 * posted message. The single instance comes from getInstance, whose constructor already starts
 * listening.
 */
using System;
using System.Xml;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Serialization;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using PeltezaLogManager;
using XmlDefines;
using BravaRio;
using PelteZaSFSDKAppDefs;

namespace RalleVex
{
    /// <summary>
    /// Derives from Form so that it owns a window handle; messages posted to that handle from pool
    /// threads are handled in WndProc on the thread that created it.
    /// </summary>
    public class CXMLListener : System.Windows.Forms.Form
    {
        /// <summary>
        /// Private window message ids posted by sendMessageToAdapter. This one means a chunk was
        /// added to ms_hlstSharedMessages, and each post makes WndProc take exactly one bundle from
        /// it.
        /// </summary>
        private const int WM_XML_MSG_RECEIVED = 1225;
        /// <summary>
        /// Posted after ms_hClosedClientSocket is set, when a receive returns zero bytes or throws.
        /// </summary>
        private const int WM_SOCKET_CONNECTION_CLOSED = 1226;
        /// <summary>
        /// Compared with SocketException.ErrorCode from TcpListener.Start; on a match,
        /// startXMLListener retries on a port the system picks.
        /// </summary>
        private const int SOCKET_ERROR_IF_PORT_IS_INUSE = 10048;
        /// <summary>
        /// Most bytes read by one receive; a message longer than this arrives in several chunks,
        /// which processMessage rejoins through m_hdictUnparsedData.
        /// </summary>
        private const int SDK_RECEIVE_BUFFER_SIZE = 1024;

        /// <summary>
        /// Set from outside this class; while it is null, writeToLog writes nothing.
        /// </summary>
        public static CLogManager m_hLogManager;
        /// <summary>
        /// Made by the first getInstance call that takes arguments, and returned by every later
        /// call.
        /// </summary>
        private static CXMLListener m_hActiveInstance;
        private int m_nPortNumber;
        private TcpListener m_hXMLListener = null;
        /// <summary>
        /// Static flag that startListener and stopListener check; startXMLListener sets it true
        /// once an accept is pending.
        /// </summary>
        private static bool ms_boListenerStarted = false;
        /// <summary>
        /// Static so the static socket callbacks can reach it. When it is null, notifications are
        /// skipped and receiveDataFromClient drops the received data.
        /// </summary>
        private static IXMLServerEventListener m_hListenerObj;
        /// <summary>
        /// Queue between receive callbacks on pool threads, which add at the end, and
        /// processMessage on the UI thread, which takes from the front; both sides lock on the list
        /// itself.
        /// </summary>
        private static List<CParsedMessageBundle> ms_hlstSharedMessages;
        /// <summary>
        /// Handle of this form, read by sendMessageToAdapter on pool threads.
        /// </summary>
        private static IntPtr ms_hWndThis;
        /// <summary>
        /// Complete element texts that parseReceivedData finds, in the order they appear in the
        /// text; processMessage consumes them from the front.
        /// </summary>
        private List<string> m_hlstElementNames;
        /// <summary>
        /// Text of each client that holds no whole message yet, put in front of its next chunk.
        /// </summary>
        private Dictionary<Socket, string> m_hdictUnparsedData;
        /// <summary>
        /// Text after the last complete element from the latest parseReceivedData call;
        /// processMessage reads it right after that call.
        /// </summary>
        private string m_hStrUnparsedData;
        /// <summary>
        /// One slot shared by the receive callbacks and WndProc: it is set before
        /// WM_SOCKET_CONNECTION_CLOSED is posted and cleared once WndProc has handled that message.
        /// </summary>
        private static Socket ms_hClosedClientSocket;

        /// <summary>
        /// Lets sendMessageToAdapter skip a post when the stored handle no longer names a window.
        /// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool IsWindow(IntPtr hWnd);

        /// <summary>
        /// PostMessage queues the message and returns at once, so the pool thread does not wait for
        /// the UI thread.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "PostMessageW", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Called from Dispose(true). Stopping closes the listening socket; client sockets already
        /// accepted are separate objects and are not closed here.
        /// </summary>
        private void releaseListener()
        {
            m_hXMLListener.Stop();
        }

        /// <summary>
        /// Returns the existing instance when there is one and ignores both arguments. The first
        /// call builds the form, and that also starts listening.
        /// </summary>
        public static CXMLListener getInstance(IXMLServerEventListener f_hListenerObj, int f_nPortNumber)
        {
            if (null == m_hActiveInstance)
            {
                m_hActiveInstance = new CXMLListener(f_hListenerObj, f_nPortNumber);
            }
            return m_hActiveInstance;
        }

        /// <summary>
        /// Returns null until the other overload has made the instance.
        /// </summary>
        public static CXMLListener getInstance()
        {
            return m_hActiveInstance;
        }

        /// <summary>
        /// The constructor already calls startXMLListener, so after a successful construction this
        /// returns true and does nothing.
        /// </summary>
        public bool startListener()
        {
            bool boSuccessful = true;
            if (false == ms_boListenerStarted)
            {
                boSuccessful = startXMLListener();
            }
            return boSuccessful;
        }

        /// <summary>
        /// Acts only while ms_boListenerStarted is true; otherwise it returns true.
        /// </summary>
        public bool stopListener()
        {
            bool boSuccessful = true;
            if (true == ms_boListenerStarted)
            {
                boSuccessful = stopXMLListener();
            }
            return boSuccessful;
        }
        #region Windows Message Handler

        /// <summary>
        /// Runs on the thread that created the handle, so these handlers run one at a time, in the
        /// order their messages were posted.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message f_hMsg)
        {
            if (WM_XML_MSG_RECEIVED == f_hMsg.Msg)
            {
                // There is one post for each queued bundle, so each call takes one bundle.
                processMessage();
            }
            else if (WM_SOCKET_CONNECTION_CLOSED == f_hMsg.Msg)
            {
                if (null != m_hListenerObj)
                {
                    writeToLog("Inform core socket forcibly closed");
                    if (null != ms_hClosedClientSocket)
                    {
                        // Drops the leftover partial text kept for that client, so the dictionary
                        // keeps no entry for a closed socket.
                        m_hdictUnparsedData.Remove(ms_hClosedClientSocket);
                        m_hListenerObj.socketConnectionTerminated(ms_hClosedClientSocket);
                    }
                }
                // Cleared even when there is no listener object, so the slot is empty for the next
                // close.
                ms_hClosedClientSocket = null;
            }
            else
            {
                base.WndProc(ref f_hMsg);
            }
        }
        #endregion

        #region Constructor, destructor and cleanup
        /// <summary>
        /// Private, so instances come only from getInstance.
        /// </summary>
        private CXMLListener(IXMLServerEventListener f_hListenerObj, int f_nPortNumber)
        {
            bool boSuccess = false;
            try
            {
                writeToLog("Start");
                m_nPortNumber = f_nPortNumber;
                ms_boListenerStarted = false;
                m_hListenerObj = f_hListenerObj;
                // The static queue is created here, so it belongs to the one instance that
                // getInstance makes.
                ms_hlstSharedMessages = new List<CParsedMessageBundle>();
                m_hlstElementNames = new List<string>();
                m_hdictUnparsedData = new Dictionary<Socket, string>();
                // Reading Handle creates the window on this thread, so this thread's message loop
                // handles the posted messages. It is stored before listening starts so that early
                // data already has a target window.
                ms_hWndThis = this.Handle;
                ms_hClosedClientSocket = null;

                writeToLog("Start xml listener");
                if (true == startXMLListener())
                {
                    boSuccess = true;
                }
                else
                {
                    // If the listener cannot start, the application and then the process end with
                    // exit code 1; Environment.Exit does not return.
                    System.Windows.Forms.Application.Exit();
                    Environment.Exit(1);
                    boSuccess = true;
                }
            }
            finally
            {
                // Reached only when an exception leaves the try block, since both branches set
                // boSuccess. The partly built form is then disposed, and the exception goes on to
                // the caller.
                if (false == boSuccess)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// On an explicit dispose the TCP listener is stopped first, and the finally runs the
        /// form's own cleanup even if Stop throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {            
            if (disposing)
            {
                try
                {
                    releaseListener();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
        #endregion

        #region TCIP code
        /// <summary>
        /// Returns true at once when a listener object already exists. After Start, one
        /// asynchronous accept is begun, and acceptClientConnection re-arms it after each client.
        /// </summary>
        private bool startXMLListener()
        {
            IPAddress hIPAddress;
            bool boSuccess = false;
            IPEndPoint endPointInfo;
            SocketException s2 = null;

            endPointInfo = null;

            if (null != m_hXMLListener)
            {
                writeToLog("Server already running");
                return true;
            }
            boSuccess = true;
            try
            {
                hIPAddress = IPAddress.Parse(CSDKStringDefines.LOCALHOST_IP_ADDRESS);
                // Listens only on the address named by LOCALHOST_IP_ADDRESS, with the configured
                // port.
                m_hXMLListener = new TcpListener(hIPAddress, m_nPortNumber);
                try
                {
                    m_hXMLListener.Start();
                }
                catch (SocketException s1)
                {
                    s2 = s1;
                    // The port is in use. Port 0 lets the system choose a free port, which is read
                    // back after Start and passed to the core through informTCPPortModified.
                    if (SOCKET_ERROR_IF_PORT_IS_INUSE == s2.ErrorCode)
                    {
                        // A new listener object replaces the one that failed to start.
                        m_hXMLListener = new TcpListener(hIPAddress, 0);
                        endPointInfo = new IPEndPoint(hIPAddress, 0);
                        m_hXMLListener.Start();

                        // LocalEndpoint holds the real port only after Start; it replaces the
                        // endpoint made just above with port 0.
                        endPointInfo = (IPEndPoint)m_hXMLListener.LocalEndpoint;

                        int tcpPortToBeUsed = endPointInfo.Port;

                        if (null != m_hListenerObj)
                        {
                            m_hListenerObj.informTCPPortModified(tcpPortToBeUsed);
                        }
                    }
                    else
                    {
                        writeToLog(s2.Message);
                        ms_boListenerStarted = false;
                        boSuccess = false;
                    }
                }
                writeToLog("Server started");
                writeToLog("Waiting for client connections....");
                // The listener goes in as state so that the static callback can end the accept on
                // the same object.
                m_hXMLListener.BeginAcceptSocket(new AsyncCallback(acceptClientConnection), m_hXMLListener);
                ms_boListenerStarted = true;

                if (null != m_hListenerObj)
                {
                    // The core is told only after the accept is pending and the flag is set.
                    m_hListenerObj.informTCPPortOpened();
                }
            }
            catch (Exception s)
            {
                writeToLog(s.Message);
                ms_boListenerStarted = false;
                boSuccess = false;
            }
            return boSuccess;
        }
        /// <summary>
        /// Stops the listening socket. The pending accept then completes, and its EndAcceptSocket
        /// throws; acceptClientConnection logs that and begins no other accept.
        /// </summary>
        private bool stopXMLListener()
        {
            bool boSuccess = true;
            IAsyncResult hAsyncResult = null;
            Exception someException = null;

            if (null == m_hXMLListener)
            {
                writeToLog("Server already stopped");
                return true;
            }
            boSuccess = true;
            try
            {
                if (null != hAsyncResult)
                {
                    m_hXMLListener.EndAcceptSocket(hAsyncResult);
                }
                m_hXMLListener.Stop();
            }
            catch (Exception s)
            {
                someException = s;
                writeToLog(someException.Message);
                ms_boListenerStarted = false;
                boSuccess = false;
            }
            return boSuccess;
        }

        /// <summary>
        /// Runs on a pool thread when a client connects or the listener stops. It gives the client
        /// its own buffer and receive, tells the core, then begins the next accept. Any exception
        /// is logged and no further accept is begun, so from then on no new clients are taken.
        /// </summary>
        private static void acceptClientConnection(IAsyncResult result)
        {
            Socket hClientSocket;
            TcpListener listener = null;

            hClientSocket = null;
            Exception some_excep = null;

            bool boKeepOnListening = true;
            writeToLog("Client connection received");
            if (null == result)
            {
                return;
            }
            try
            {
                writeToLog("Get the listener that handles the client request.");
                listener = (TcpListener)result.AsyncState;
                // EndAcceptSocket yields the connected client socket; after Stop it throws
                // instead.
                hClientSocket = listener.EndAcceptSocket(result);

                if (null != hClientSocket)
                {
                    // Each client socket receives into a buffer of its own.
                    byte[] abyReceiveBuffer = new byte[SDK_RECEIVE_BUFFER_SIZE];
                    writeToLog("Set the receive function");
                    // The lambda carries this client's buffer to the callback and the socket goes
                    // as state, so callbacks for different clients never share a buffer.
                    hClientSocket.BeginReceive(abyReceiveBuffer, 0, SDK_RECEIVE_BUFFER_SIZE, SocketFlags.None, hResult => receiveDataFromClient(hResult, abyReceiveBuffer), hClientSocket);
                    if (null != m_hListenerObj)
                    {
                        writeToLog("Inform core about connected socket");
                        // Called on this pool thread, not the UI thread, and possibly after this
                        // client's first data has already been queued, since its receive was begun
                        // above.
                        m_hListenerObj.clientSocketConnected(hClientSocket);
                    }
                    if (true == boKeepOnListening)
                    {
                        writeToLog("Reset accept socket connection");
                        // Re-arming only after this client is set up keeps one accept pending at a
                        // time.
                        listener.BeginAcceptSocket(new AsyncCallback(acceptClientConnection), listener);
                    }
                }
            }
            catch (Exception s)
            {
                some_excep = s;
                writeToLog(some_excep.Message);
            }
        }

        /// <summary>
        /// Completes one receive on a pool thread. Zero bytes means the peer closed the connection;
        /// no new receive is started. That close and a thrown exception, such as a reset
        /// connection, are reported to the UI thread as WM_SOCKET_CONNECTION_CLOSED.
        /// </summary>
        private static void receiveDataFromClient(IAsyncResult result, byte[] f_abyReceiveBuffer)
        {
            Socket ReceivingSocket = null;
            CParsedMessageBundle hParsedMessageBundle;
            int nReceivedBytes;
            Exception someException = null;
            String strReceivedData = null;

            hParsedMessageBundle = null;
            writeToLog("Receiving data from client");
            try
            {
                ReceivingSocket = (Socket)result.AsyncState;
                if (null != ReceivingSocket)
                {
                    // A socket that is already disconnected returns here without ending the
                    // receive or reporting a close.
                    if (false == ReceivingSocket.Connected)
                    {
                        return;
                    }
                    // EndReceive returns the number of bytes placed in the buffer; zero means the
                    // peer has shut down its sending side.
                    nReceivedBytes = ReceivingSocket.EndReceive(result);
                    IntPtr hAddress;
                    hAddress = ReceivingSocket.Handle;
                    // The value of the socket handle tells clients apart in the log.
                    writeToLog(string.Format("Received {0} bytes from {1}", nReceivedBytes, hAddress.ToInt32()));
                    if (nReceivedBytes > 0)
                    {
                        // Only the bytes from this receive are decoded, because the same buffer is
                        // reused for the next one.
                        strReceivedData = Encoding.UTF8.GetString(f_abyReceiveBuffer, 0, nReceivedBytes);

                        if (null != m_hListenerObj)
                        {
                            writeToLog("Inform core about connected socket");
                            // Each chunk becomes its own bundle, holding only raw text and the
                            // socket; parsing waits for the UI thread.
                            hParsedMessageBundle = new CParsedMessageBundle();
                            hParsedMessageBundle.m_hClientSocket = ReceivingSocket;
                            hParsedMessageBundle.m_hXMLMessage = strReceivedData;
                            // Locks on the list object; processMessage takes the same lock to take
                            // a bundle.
                            Monitor.Enter(ms_hlstSharedMessages);
                            if (null != ms_hlstSharedMessages)
                            {
                                ms_hlstSharedMessages.Add(hParsedMessageBundle);
                            }
                            Monitor.Exit(ms_hlstSharedMessages);
                            // Posted after the add, so the bundle is already queued when WndProc
                            // handles the message.
                            sendMessageToAdapter(WM_XML_MSG_RECEIVED);

                        }
                        writeToLog("Reset receive data");
                        // The receive is re-armed on this client's buffer for its next chunk.
                        ReceivingSocket.BeginReceive(f_abyReceiveBuffer, 0, SDK_RECEIVE_BUFFER_SIZE, SocketFlags.None, hResult => receiveDataFromClient(hResult, f_abyReceiveBuffer), ReceivingSocket);
                    }
                    else
                    {
                        // The socket goes into the shared slot before the post so that WndProc can
                        // read it; this socket gets no further receive.
                        ms_hClosedClientSocket = ReceivingSocket;
                        sendMessageToAdapter(WM_SOCKET_CONNECTION_CLOSED);
                    }
                }
            }
            catch (Exception s)
            {
                someException = s;
                // The receive chain for this socket ends here, because no new BeginReceive follows
                // an exception.
                ms_hClosedClientSocket = ReceivingSocket;
                sendMessageToAdapter(WM_SOCKET_CONNECTION_CLOSED);
                writeToLog(someException.Message);
            }
        }

        #endregion

        #region Utility Methods
        /// <summary>
        /// Each message gets the "Listener: " prefix and is written at Debug level; null or empty
        /// text, or a missing log manager, writes nothing.
        /// </summary>
        private static void writeToLog(string f_hStrMessage)
        {
            try
            {
                if (null == m_hLogManager)
                {
                    return;
                }
                if (false == string.IsNullOrEmpty(f_hStrMessage))
                {
                    m_hLogManager.writeLog(LogTypes.Debug, string.Format("Listener: {0}", f_hStrMessage));
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Nothing is posted before the form has a handle or after its window is gone; the queued
        /// bundle or the closed-socket slot is then left as it is.
        /// </summary>
        private static void sendMessageToAdapter(int f_nMessageToBeSent)
        {
            if(IntPtr.Zero == ms_hWndThis)
            {
                return ;
            }
            if (false == IsWindow(ms_hWndThis))
            {
                return;
            }
            PostMessage(ms_hWndThis, (uint)f_nMessageToBeSent, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// Runs on the UI thread once for each WM_XML_MSG_RECEIVED and takes the oldest queued
        /// chunk. Because each post follows its add, chunks are handled in the order they were
        /// queued across all clients.
        /// </summary>
        private void processMessage()
        {
            string strElementName;
            CParsedMessageBundle hBundle = null;
            string strElement;
            IXMLMessageInterface hXmlMessageObject, hTmpObj;
            String strData = null;
            hTmpObj = null;
            strElement = null;
            strElementName = null;
            hXmlMessageObject = null;
            writeToLog("Process message");
            Monitor.Enter(ms_hlstSharedMessages);
            // The list holds at least one bundle here, because every post is made after its bundle
            // is added and a skipped post leaves its bundle queued.
            hBundle = ms_hlstSharedMessages[0];
            ms_hlstSharedMessages.RemoveAt(0);
            Monitor.Exit(ms_hlstSharedMessages);
            strData = string.Empty;

            m_hlstElementNames.Clear();

            hTmpObj = null;

            // parseReceivedData fills m_hlstElementNames, which was cleared just above. What the
            // client's earlier chunks left unparsed goes in front of this chunk, and what this
            // chunk leaves is kept for the next one, unless it ends with the zero bytes that
            // follow a whole message.
            m_hdictUnparsedData.TryGetValue(hBundle.m_hClientSocket, out strData);
            // TryGetValue leaves strData null for a client with no entry, and + treats null as
            // empty, so a first chunk is parsed alone. Example: chunk one, '<A xmlns="x">1', has
            // no '</A>', so all of it is kept. Chunk two, '</A>', joins to '<A xmlns="x">1</A>',
            // which gives one element 18 characters long.
            parseReceivedData(strData + hBundle.m_hXMLMessage);
            m_hdictUnparsedData[hBundle.m_hClientSocket] = m_hStrUnparsedData.EndsWith("\0") ? null : m_hStrUnparsedData;

            // Elements are handed on one at a time, in the order they were found in the text.
            while (m_hlstElementNames.Count > 0)
            {
                strElement = m_hlstElementNames[0];
                // Loading the element again with XmlDocument gives the root name. A failure yields
                // "", and the element still reaches the core, with a null object and XMLMT_NONE.
                strElementName = getMessageElementName(strElement);
                m_hlstElementNames.RemoveAt(0);
                IntPtr hAddress;
                hAddress = hBundle.m_hClientSocket.Handle;
                writeToLog(string.Format("Received {0} from {1}", strElementName, hAddress.ToInt32()));
                hXmlMessageObject = getMessageObject(strElementName, strElement);
                writeToLog(string.Format("MessageObject: {0}", strElementName));
                // The same bundle, and so the same socket, is used for every element of this
                // chunk; its name, object and type are overwritten before each call to the core.
                hBundle.m_hStrMessageName = strElementName;
                hBundle.m_hMessageObject = hXmlMessageObject;
                hBundle.m_eMessageType = getMessageType(strElementName);
                writeToLog("Inform core");
                // Passed by ref, so the core may replace the bundle; later elements in this loop
                // then fill whatever hBundle refers to.
                m_hListenerObj.xmlMsgDeserialized(ref hBundle);
            }
        }

        /// <summary>
        /// Splits text into complete elements by matching each opening tag with its closing tag,
        /// and recurses on whatever follows. The root element must carry an xmlns attribute after
        /// its name, and a single space must separate the name from that attribute. Text with no
        /// '&lt;', no "xmlns" or no matching close tag adds nothing for that remainder, and is
        /// left in m_hStrUnparsedData.
        /// </summary>
        private void parseReceivedData(String f_hReceivedData)
        {
            int nStartIndex;
            string strRemainingData;
            string strTmp, strLookForElement;
            string strElement = null;
            strTmp = null;
            strLookForElement = null;
            int nLookForIndex, nEndIndex, nEndElementIndex, nElementLength;
            String strCompleteData = null;
            strRemainingData = null;
            // Each call, including each recursive one, overwrites this first. So after the
            // outermost call returns, it holds the input of the deepest call: the text after the
            // last complete element, or the whole text when no element was found.
            m_hStrUnparsedData = f_hReceivedData;
            writeToLog("Parse received data");
            if (true == string.IsNullOrEmpty(f_hReceivedData))
            {
                writeToLog("Error: String is empty.");
                return;
            }
            writeToLog(string.Format("Received data length= {0}", f_hReceivedData.Length));
            // The zero bytes that sendObject puts after each message are trimmed like white space.
            f_hReceivedData = f_hReceivedData.Trim(' ', '\t', '\r', '\n', '\0');
            nStartIndex = f_hReceivedData.IndexOf("<");

            if (nStartIndex >= 0)
            {
                // The first "xmlns" anywhere in the text marks the root element. Its tag name lies
                // between the last '<' before that point and the character just before "xmlns".
                nEndElementIndex = f_hReceivedData.IndexOf("xmlns");
                if (nEndElementIndex >= 0)
                {
                    // For '<ReqCallEnded xmlns=...', with '<' at 0 and "xmlns" at 14, this takes
                    // 14 - 1 - 0 = 13 characters, '<ReqCallEnded', and drops the space.
                    strElement = f_hReceivedData.Substring(nStartIndex, (nEndElementIndex - 1 - nStartIndex));
                    nLookForIndex = strElement.LastIndexOf("<");
                    // The element starts at that last '<'; text before it is skipped.
                    nStartIndex += nLookForIndex;
                    // Skips the '<' to get the name. With the example above, 13 - 0 - 1 = 12
                    // characters give 'ReqCallEnded', and the search is then for
                    // '</ReqCallEnded>'.
                    strTmp = f_hReceivedData.Substring((nStartIndex + 1), strElement.Length - nLookForIndex - 1);
                    strTmp = strTmp.Trim();
                    strLookForElement = string.Format("</{0}>", strTmp);
                    // The first matching closing tag in the whole text ends the element.
                    nEndIndex = f_hReceivedData.IndexOf(strLookForElement);
                    if (nEndIndex >= 0)
                    {
                        // The end index plus the closing tag length, less the start, is the length
                        // of the whole element.
                        nElementLength = (nEndIndex + strLookForElement.Length) - nStartIndex;
                        strCompleteData = f_hReceivedData.Substring(nStartIndex, nElementLength);
                        m_hlstElementNames.Add(strCompleteData);
                        // Text after the element is trimmed of white space only, not of '\0'; the
                        // recursive call trims the zero bytes itself before searching.
                        strRemainingData = f_hReceivedData.Substring(nStartIndex + nElementLength);
                        strRemainingData = strRemainingData.Trim();
                        parseReceivedData(strRemainingData);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the qualified name of the document element, or "" when the text is not
        /// well-formed XML. With XmlResolver set to null, no external DTDs or entities are fetched
        /// while loading.
        /// </summary>
        private string getMessageElementName(string f_hStrMessage)
        {
            XmlDocument hXmlDoc;
            string hStrMessageName = null;
            hXmlDoc = null;
            Exception someException = null;

            hStrMessageName = "";
            try
            {
                hXmlDoc = new XmlDocument();
                hXmlDoc.XmlResolver = null;
                hXmlDoc.LoadXml(f_hStrMessage);
                hStrMessageName = hXmlDoc.DocumentElement.Name;
            }
            catch (Exception s)
            {
                someException = s;
                writeToLog(string.Format("Error: {0}", someException.Message));
            }
            return hStrMessageName;
        }

        /// <summary>
        /// Maps a root name to its message class with the case-sensitive, culture-aware
        /// string.Compare, and deserializes the element with XmlSerializer from the stream that
        /// CXMLUtilities.prepareForDeserialization returns. An unknown name returns null. In each
        /// branch the deserialized object replaces the one made by new, and the 'as' cast gives
        /// null if the result is not of that class. Exceptions from Deserialize are not caught here
        /// and go on to processMessage.
        /// </summary>
        private IXMLMessageInterface getMessageObject(string f_hStrMsgName, string f_hStrMessage)
        {
            IXMLMessageInterface hObject = null;
            MemoryStream hMemoryStream;
            XmlSerializer hDeSerializer;
            MemoryStream hMemoryStream1;
            XmlSerializer serializer1 = null;
            hMemoryStream1 = null;
            hDeSerializer = null;
            hMemoryStream = null;

            if (0 == string.Compare(f_hStrMsgName, "EvtSocketConnected"))
            {
                hObject = new CEvtSocketConnected();
                writeToLog("SocketConnectedMesage");
                serializer1 = new XmlSerializer(typeof(CEvtSocketConnected));
                hMemoryStream1 = CXMLUtilities.prepareForDeserialization(f_hStrMessage);
                hObject = serializer1.Deserialize(hMemoryStream1) as CEvtSocketConnected;
            }
            else if (0 == string.Compare(f_hStrMsgName, "ReqCallEnded"))
            {
                writeToLog(string.Format("Get object: {0}", "ReqCallEnded"));
                hObject = new CReqCallEnded();
                hDeSerializer = new XmlSerializer(typeof(CReqCallEnded));
                hMemoryStream = CXMLUtilities.prepareForDeserialization(f_hStrMessage);
                hObject = hDeSerializer.Deserialize(hMemoryStream) as CReqCallEnded;
            }
            else if (0 == string.Compare(f_hStrMsgName, "ReqCallFailed"))
            {
                writeToLog(string.Format("Get object: {0}", "ReqCallFailed"));
                hObject = new CReqCallFailed();
                hDeSerializer = new XmlSerializer(typeof(CReqCallFailed));
                hMemoryStream = CXMLUtilities.prepareForDeserialization(f_hStrMessage);
                hObject = hDeSerializer.Deserialize(hMemoryStream) as CReqCallFailed;
            }
            else if (0 == string.Compare(f_hStrMsgName, "ReqCallHeld"))
            {
                writeToLog(string.Format("Get object: {0}", "ReqCallHeld"));
                hObject = new CReqCallHeld();
                hDeSerializer = new XmlSerializer(typeof(CReqCallHeld));
                hMemoryStream = CXMLUtilities.prepareForDeserialization(f_hStrMessage);
                hObject = hDeSerializer.Deserialize(hMemoryStream) as CReqCallHeld;
            }
            else if (0 == string.Compare(f_hStrMsgName, "ReqConfCallOnHold"))
            {
                writeToLog(string.Format("Get object: {0}", "ReqConfCallOnHold"));
                hObject = new CReqConfCallOnHold();
                hDeSerializer = new XmlSerializer(typeof(CReqConfCallOnHold));
                hMemoryStream = CXMLUtilities.prepareForDeserialization(f_hStrMessage);
                hObject = hDeSerializer.Deserialize(hMemoryStream) as CReqConfCallOnHold;
            }
            else if (0 == string.Compare(f_hStrMsgName, "ReqEndConfCall"))
            {
                writeToLog(string.Format("Get object: {0}", "ReqEndConfCall"));
                hObject = new CReqEndConfCall();
                hDeSerializer = new XmlSerializer(typeof(CReqEndConfCall));
                hMemoryStream = CXMLUtilities.prepareForDeserialization(f_hStrMessage);
                hObject = hDeSerializer.Deserialize(hMemoryStream) as CReqEndConfCall;
            }
            else if (0 == string.Compare(f_hStrMsgName, "ReqHeldCallResumed"))
            {
                writeToLog(string.Format("Get object: {0}", "ReqHeldCallResumed"));
                hObject = new CReqHeldCallResumed();
                hDeSerializer = new XmlSerializer(typeof(CReqHeldCallResumed));
                hMemoryStream = CXMLUtilities.prepareForDeserialization(f_hStrMessage);
                hObject = hDeSerializer.Deserialize(hMemoryStream) as CReqHeldCallResumed;
            }
            else if (0 == string.Compare(f_hStrMsgName, "ReqHeldConfCallResumed"))
            {
                writeToLog(string.Format("Get object: {0}", "ReqHeldConfCallResumed"));
                hObject = new CReqHeldConfCallResumed();
                hDeSerializer = new XmlSerializer(typeof(CReqHeldConfCallResumed));
                hMemoryStream = CXMLUtilities.prepareForDeserialization(f_hStrMessage);
                hObject = hDeSerializer.Deserialize(hMemoryStream) as CReqHeldConfCallResumed;
            }
            else if (0 == string.Compare(f_hStrMsgName, "ReqInCallAccepted"))
            {
                writeToLog(string.Format("Get object: {0}", "ReqInCallAccepted"));
                hObject = new CReqInCallAccepted();
                hDeSerializer = new XmlSerializer(typeof(CReqInCallAccepted));
                hMemoryStream = CXMLUtilities.prepareForDeserialization(f_hStrMessage);
                hObject = hDeSerializer.Deserialize(hMemoryStream) as CReqInCallAccepted;
            }
            else if (0 == string.Compare(f_hStrMsgName, "ReqDNDIncomingCallAccepted"))
            {
                writeToLog(string.Format("Get object: {0}", "ReqDNDIncomingCallAccepted"));
                hObject = new CReqInDNDCallAccepted();
                hDeSerializer = new XmlSerializer(typeof(CReqInDNDCallAccepted));
                hMemoryStream = CXMLUtilities.prepareForDeserialization(f_hStrMessage);
                hObject = hDeSerializer.Deserialize(hMemoryStream) as CReqInDNDCallAccepted;
            }
            else if (0 == string.Compare(f_hStrMsgName, "ReqActiveDeviceChanged"))
            {
                writeToLog(string.Format("Get object: {0}", "ReqActiveDeviceChanged"));
                hObject = new CReqActiveDeviceChanged();
                hDeSerializer = new XmlSerializer(typeof(CReqActiveDeviceChanged));
                hMemoryStream = CXMLUtilities.prepareForDeserialization(f_hStrMessage);
                hObject = hDeSerializer.Deserialize(hMemoryStream) as CReqActiveDeviceChanged;
            }
            else if (0 == string.Compare(f_hStrMsgName, "ReqInCallRejected"))
            {
                writeToLog(string.Format("Get object: {0}", "ReqInCallRejected"));
                hObject = new CReqInCallRejected();
                hDeSerializer = new XmlSerializer(typeof(CReqInCallRejected));
                hMemoryStream = CXMLUtilities.prepareForDeserialization(f_hStrMessage);
                hObject = hDeSerializer.Deserialize(hMemoryStream) as CReqInCallRejected;
            }
            else if (0 == string.Compare(f_hStrMsgName, "ReqIncomingCall") || 0 == string.Compare(f_hStrMsgName, "ReqFirstIncomingCall"))
            {
                writeToLog(string.Format("Get object: {0}", "ReqIncomingCall"));
                if (0 == string.Compare(f_hStrMsgName, "ReqFirstIncomingCall"))
                {
                    hObject = new CReqFirstIncomingCall();
                    hDeSerializer = new XmlSerializer(typeof(CReqFirstIncomingCall));
                    hMemoryStream = CXMLUtilities.prepareForDeserialization(f_hStrMessage);
                    hObject = hDeSerializer.Deserialize(hMemoryStream) as CReqFirstIncomingCall;
                }
                else
                {
                    hObject = new CReqIncomingCall();
                    hDeSerializer = new XmlSerializer(typeof(CReqIncomingCall));
                    hMemoryStream = CXMLUtilities.prepareForDeserialization(f_hStrMessage);
                    hObject = hDeSerializer.Deserialize(hMemoryStream) as CReqIncomingCall;
                }
            }
            else if (0 == string.Compare(f_hStrMsgName, "ReqOutCallAccepted"))
            {
                writeToLog(string.Format("Get object: {0}", "ReqOutCallAccepted"));
                hObject = new CReqOutCallAccepted();
                hDeSerializer = new XmlSerializer(typeof(CReqOutCallAccepted));
                hMemoryStream = CXMLUtilities.prepareForDeserialization(f_hStrMessage);
                hObject = hDeSerializer.Deserialize(hMemoryStream) as CReqOutCallAccepted;
            }
            else if (0 == string.Compare(f_hStrMsgName, "ReqOutCallRejected"))
            {
                writeToLog(string.Format("Get object: {0}", "ReqOutCallRejected"));
                hObject = new CReqOutCallRejected();
                hDeSerializer = new XmlSerializer(typeof(CReqOutCallRejected));
                hMemoryStream = CXMLUtilities.prepareForDeserialization(f_hStrMessage);
                hObject = hDeSerializer.Deserialize(hMemoryStream) as CReqOutCallRejected;
            }
            else if (0 == string.Compare(f_hStrMsgName, "ReqOutgoingCall"))
            {
                writeToLog(string.Format("Get object: {0}", "ReqOutgoingCall"));
                hObject = new CReqOutgoingCall();
                hDeSerializer = new XmlSerializer(typeof(CReqOutgoingCall));
                hMemoryStream = CXMLUtilities.prepareForDeserialization(f_hStrMessage);
                hObject = hDeSerializer.Deserialize(hMemoryStream) as CReqOutgoingCall;
            }
            else if (0 == string.Compare(f_hStrMsgName, "ReqStartConfCall"))
            {
                writeToLog(string.Format("Get object: {0}", "ReqStartConfCall"));
                hObject = new CReqStartConfCall();
                hDeSerializer = new XmlSerializer(typeof(CReqStartConfCall));
                hMemoryStream = CXMLUtilities.prepareForDeserialization(f_hStrMessage);
                hObject = hDeSerializer.Deserialize(hMemoryStream) as CReqStartConfCall;
            }
            else if (0 == string.Compare(f_hStrMsgName, "ReqDisableLogging"))
            {
                writeToLog(string.Format("Get object: {0}", "ReqDisableLogging"));
                hObject = new CReqDisableLogging();
                hDeSerializer = new XmlSerializer(typeof(CReqDisableLogging));
                hMemoryStream = CXMLUtilities.prepareForDeserialization(f_hStrMessage);
                hObject = hDeSerializer.Deserialize(hMemoryStream) as CReqDisableLogging;
            }
            else if (0 == string.Compare(f_hStrMsgName, "ReqEnableLogging"))
            {
                writeToLog(string.Format("Get object: {0}", "ReqEnableLogging"));
                hObject = new CReqEnableLogging();
                hDeSerializer = new XmlSerializer(typeof(CReqEnableLogging));
                hMemoryStream = CXMLUtilities.prepareForDeserialization(f_hStrMessage);
                hObject = hDeSerializer.Deserialize(hMemoryStream) as CReqEnableLogging;
            }
            else if (0 == string.Compare(f_hStrMsgName, "ReqEstablishConnection"))
            {
                writeToLog(string.Format("Get object: {0}", "ReqEstablishConnection"));
                hObject = new CReqEstablishConnection();
                hDeSerializer = new XmlSerializer(typeof(CReqEstablishConnection));
                hMemoryStream = CXMLUtilities.prepareForDeserialization(f_hStrMessage);
                hObject = hDeSerializer.Deserialize(hMemoryStream) as CReqEstablishConnection;
            }
            else if (0 == string.Compare(f_hStrMsgName, "ReqTerminateConnection"))
            {
                writeToLog(string.Format("Get object: {0}", "ReqTerminateConnection"));
                hObject = new CReqTerminateConnection();
                hDeSerializer = new XmlSerializer(typeof(CReqTerminateConnection));
                hMemoryStream = CXMLUtilities.prepareForDeserialization(f_hStrMessage);
                hObject = hDeSerializer.Deserialize(hMemoryStream) as CReqTerminateConnection;
            }
            else if (0 == string.Compare(f_hStrMsgName, "ReqSFLoggedIn"))
            {
                writeToLog(string.Format("Get object: {0}", "ReqSFLoggedIn"));
                hObject = new CReqSFLoggedIn();
                hDeSerializer = new XmlSerializer(typeof(CReqSFLoggedIn));
                hMemoryStream = CXMLUtilities.prepareForDeserialization(f_hStrMessage);
                hObject = hDeSerializer.Deserialize(hMemoryStream) as CReqSFLoggedIn;
            }
            else if (0 == string.Compare(f_hStrMsgName, "ReqSFLoggedOut"))
            {
                writeToLog(string.Format("Get object: {0}", "ReqSFLoggedOut"));
                hObject = new CReqSFLoggedOut();
                hDeSerializer = new XmlSerializer(typeof(CReqSFLoggedOut));
                hMemoryStream = CXMLUtilities.prepareForDeserialization(f_hStrMessage);
                hObject = hDeSerializer.Deserialize(hMemoryStream) as CReqSFLoggedOut;
            }
            else if (0 == string.Compare(f_hStrMsgName, "ReqMuteHeadset"))
            {
                writeToLog(string.Format("Get object: {0}", "ReqMuteHeadset"));
                hObject = new CReqMuteHeadset();
                hDeSerializer = new XmlSerializer(typeof(CReqMuteHeadset));
                hMemoryStream = CXMLUtilities.prepareForDeserialization(f_hStrMessage);
                hObject = hDeSerializer.Deserialize(hMemoryStream) as CReqMuteHeadset;
            }
            else if (0 == string.Compare(f_hStrMsgName, "ReqUnmuteHeadset"))
            {
                writeToLog(string.Format("Get object: {0}", "ReqUnmuteHeadset"));
                hObject = new CReqUnmuteHeadset();
                hDeSerializer = new XmlSerializer(typeof(CReqUnmuteHeadset));
                hMemoryStream = CXMLUtilities.prepareForDeserialization(f_hStrMessage);
                hObject = hDeSerializer.Deserialize(hMemoryStream) as CReqUnmuteHeadset;
            }
            else if (0 == string.Compare(f_hStrMsgName, "RespOffHook"))
            {
                writeToLog(string.Format("Get object: {0}", "RespOffHook"));
                hObject = new CRespOffHook();
                hDeSerializer = new XmlSerializer(typeof(CRespOffHook));
                hMemoryStream = CXMLUtilities.prepareForDeserialization(f_hStrMessage);
                hObject = hDeSerializer.Deserialize(hMemoryStream) as CRespOffHook;
            }
            else if (0 == string.Compare(f_hStrMsgName, "RespRedialLastUser"))
            {
                writeToLog(string.Format("Get object: {0}", "RespRedialLastUser"));
                hObject = new CRespRedialLastUser();
                hDeSerializer = new XmlSerializer(typeof(CRespRedialLastUser));
                hMemoryStream = CXMLUtilities.prepareForDeserialization(f_hStrMessage);
                hObject = hDeSerializer.Deserialize(hMemoryStream) as CRespRedialLastUser;
            }
            else if (0 == string.Compare(f_hStrMsgName, "RespSFMuteStatus"))
            {
                writeToLog(string.Format("Get object: {0}", "RespSFMuteStatus"));
                hObject = new CRespSFMuteStatus();
                hDeSerializer = new XmlSerializer(typeof(CRespSFMuteStatus));
                hMemoryStream = CXMLUtilities.prepareForDeserialization(f_hStrMessage);
                hObject = hDeSerializer.Deserialize(hMemoryStream) as CRespSFMuteStatus;
            }

            return hObject;
        }

        /// <summary>
        /// Sorts root names into the categories the core receives in the bundle. Null, empty and
        /// any name not listed, EvtSocketConnected included, give XMLMT_NONE. CompareTo is
        /// culture-sensitive and case-sensitive, so the names must match exactly in case.
        /// </summary>
        private XMLMessageType getMessageType(string f_hStrMessage)
        {
            XMLMessageType eRetValue = XMLMessageType.XMLMT_NONE;

            if (true == string.IsNullOrEmpty(f_hStrMessage))
            {
                // An element whose name getMessageElementName could not read arrives here as ""
                // and stops at this check.
                return eRetValue;
            }
            else if (0 == f_hStrMessage.CompareTo("ReqDisableLogging")
                || 0 == f_hStrMessage.CompareTo("ReqEnableLogging"))
            {
                eRetValue = XMLMessageType.XMLMT_LOGGING;
            }
            else if (0 == f_hStrMessage.CompareTo("ReqCallEnded")
                    || 0 == f_hStrMessage.CompareTo("ReqCallFailed")
                    || 0 == f_hStrMessage.CompareTo("ReqCallHeld")
                    || 0 == f_hStrMessage.CompareTo("ReqConfCallOnHold")
                    || 0 == f_hStrMessage.CompareTo("ReqEndConfCall")
                    || 0 == f_hStrMessage.CompareTo("ReqHeldCallResumed")
                    || 0 == f_hStrMessage.CompareTo("ReqHeldConfCallResumed")
                    || 0 == f_hStrMessage.CompareTo("ReqInCallAccepted")
                    || 0 == f_hStrMessage.CompareTo("ReqDNDIncomingCallAccepted")
                    || 0 == f_hStrMessage.CompareTo("ReqActiveDeviceChanged")
                    || 0 == f_hStrMessage.CompareTo("ReqInCallRejected")
                    || 0 == f_hStrMessage.CompareTo("ReqIncomingCall")
                    || 0 == f_hStrMessage.CompareTo("ReqFirstIncomingCall")
                    || 0 == f_hStrMessage.CompareTo("ReqOutCallAccepted")
                    || 0 == f_hStrMessage.CompareTo("ReqOutCallRejected")
                    || 0 == f_hStrMessage.CompareTo("ReqOutgoingCall")
                    || 0 == f_hStrMessage.CompareTo("ReqStartConfCall"))
            {
                eRetValue = XMLMessageType.XMLMT_CALLCONTROL;
            }
            else if (0 == f_hStrMessage.CompareTo("ReqEstablishConnection")
                    || 0 == f_hStrMessage.CompareTo("ReqTerminateConnection")
                    || 0 == f_hStrMessage.CompareTo("ReqSFLoggedIn")
                    || 0 == f_hStrMessage.CompareTo("ReqSFLoggedOut"))
            {
                eRetValue = XMLMessageType.XMLMT_CONNECTIONTERMINATION;
            }
            else if (0 == f_hStrMessage.CompareTo("ReqMuteHeadset")
                    || 0 == f_hStrMessage.CompareTo("ReqUnmuteHeadset")
                    || 0 == f_hStrMessage.CompareTo("RespOffHook")
                    || 0 == f_hStrMessage.CompareTo("RespRedialLastUser")
                    || 0 == f_hStrMessage.CompareTo("RespSFMuteStatus"))
            {
                eRetValue = XMLMessageType.XMLMT_CALLREDIRECTION;
            }
            return eRetValue;
        }
        #endregion
    }
}
