/*
 * Tests the WSManager singleton against a WebSocketServer on a free loopback port, whose
 * FakeVVXServer behavior plays the server side. When a session opens, frames queued in toSend are
 * pushed to the client in order until CompleteAdding, and everything the client sends is collected
 * in received. The constructor points the singleton at this server and registers three callbacks
 * that turn each call into one text line in events, which Next reads back in order. The statics
 * are renewed for each test because the behavior instances, which the server creates, can reach
 * only static state.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;
using WebSocketSharp;
using WebSocketSharp.Server;
using WSVVXManager;
using Xunit;

// The client side of the VDI mode against a websocket server on loopback playing VVXServer.
public class WSManagerTests : IDisposable
{
    static BlockingCollection<string> received;
    static BlockingCollection<Action<WebSocketBehavior>> toSend;

    class FakeVVXServer : WebSocketBehavior
    {
        protected override void OnOpen()
        {
            // OnOpen blocks here until CompleteAdding is called, so every test calls it, even with
            // nothing queued.
            foreach (Action<WebSocketBehavior> a in toSend.GetConsumingEnumerable())
                a(this);
        }
        protected override void OnMessage(MessageEventArgs e) { received.Add(e.Data); }
        public void SendText(string s) { Send(s); }
        public void SendBytes(byte[] b) { Send(b); }
    }

    readonly WebSocketServer server;
    readonly BlockingCollection<string> events = new BlockingCollection<string>();

    public WSManagerTests()
    {
        received = new BlockingCollection<string>();
        toSend = new BlockingCollection<Action<WebSocketBehavior>>();
        // Port 0 lets the OS pick a free port, which is read back and released for the server.
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        server = new WebSocketServer(IPAddress.Loopback, port, false);
        server.AddWebSocketService<FakeVVXServer>(WSManager.serviceName);
        server.Start();
        WSManager.instance().initWSManager("127.0.0.1", port, false);
        WSManager.instance().registerCallback((code, arg, data, data2) =>
        {
            // Handset events give data2 as a number, LED events give the count field of the
            // structure data2 points to, and the others give data as ASCII.
            string extra = code == (int)WSManager.callback_code.WS_CB_AUDIOHANDSET ? data2.ToInt64().ToString()
                : code == (int)WSManager.callback_code.WS_CB_NOE_LEDS ? Marshal.PtrToStructure<C_leds_t_serial>(data2).count.ToString()
                : data != null ? Encoding.ASCII.GetString(data) : "";
            events.Add(((WSManager.callback_code)code) + ":" + extra);
            return 0;
        }, null);
        WSManager.instance().registerNoeCallback((code, wparam, data, obj) => { events.Add("NOE" + code + ":" + data); return 0; }, this);
        WSManager.instance().registerNoeAomCallback((code, wparam, data, obj) => { events.Add("AOM" + code + ":" + wparam); return 0; }, this);
    }

    public void Dispose()
    {
        // The singleton outlives the test, so it is disconnected before the server stops.
        WSManager.instance().disconnect();
        server.Stop();
    }

    string Next()
    {
        string s;
        // Waits up to 10 seconds for each callback.
        Assert.True(events.TryTake(out s, 10000), "no callback");
        return s;
    }

    [Fact]
    public void ServerMessagesReachTheCallbacksRegisteredForThem()
    {
        JavaScriptSerializer json = new JavaScriptSerializer();
        Func<int, byte, string, string> noe = (code, wparam, data) =>
            json.Serialize(new noeCallbackMessage { code = code, wparam = wparam, data = data });
        // As the expected lines show, codes 38 and 104 go to the NOE callback with their data, 101
        // goes to the AOM callback with its wparam, and 89 and 201 reach the general callback as
        // LEDs and handset events.
        toSend.Add(b => ((FakeVVXServer)b).SendText(noe(38, 0, "{\"objid\":7}")));
        toSend.Add(b => ((FakeVVXServer)b).SendText(noe(101, 3, "{}")));
        toSend.Add(b => ((FakeVVXServer)b).SendText(noe(104, 0, "{\"screen\":1}")));
        toSend.Add(b => ((FakeVVXServer)b).SendText(noe(89, 0, json.Serialize(new C_leds_t_serial { count = 2 }))));
        toSend.Add(b => ((FakeVVXServer)b).SendText(noe(201, 0, "")));
        toSend.Add(b => ((FakeVVXServer)b).SendText("MSG_NO_AUDIO_HP"));
        // A binary frame that starts with the speaker prefix becomes an audio notification
        // carrying its whole text.
        toSend.Add(b => ((FakeVVXServer)b).SendBytes(Encoding.ASCII.GetBytes(WSManager.notificationPrefix_Speaker + "ring.wav")));
        toSend.CompleteAdding();
        WSManager.instance().connect();

        Assert.Equal("WS_CB_CONNECTED:", Next());
        Assert.Equal("NOE38:{\"objid\":7}", Next());
        Assert.Equal("AOM101:3", Next());
        Assert.Equal("NOE104:{\"screen\":1}", Next());
        Assert.Equal("WS_CB_NOE_LEDS:2", Next());
        Assert.Equal("WS_CB_AUDIOHANDSET:201", Next());
        Assert.Equal("WS_CB_NO_AUDIO_HP:", Next());
        Assert.Equal("WS_CB_AUDIO_NOTIFICATION:##AudioNotification1##ring.wav", Next());
    }

    [Fact]
    public void CommandsCarryTheCodesVVXServerDecodes()
    {
        toSend.CompleteAdding();
        WSManager.instance().connect();
        Assert.Equal("WS_CB_CONNECTED:", Next());
        // The commands arrive in the order they were sent, and they are checked in that order
        // below.
        WSManager.instance().sndPcmmConnect("127.0.0.1", "127.0.0.1", "00AABBCCDDEE", false);
        WSManager.instance().sndMuteMic(true);
        WSManager.instance().sndRestart();
        JavaScriptSerializer json = new JavaScriptSerializer();
        string s;
        Assert.True(received.TryTake(out s, 10000));
        PcmmMessage connect = json.Deserialize<PcmmMessage>(s);
        Assert.Equal((int)wsIPDSPVVXMessagesCodes.PCMM_CONNECT, connect.code);
        Assert.Equal("00AABBCCDDEE", connect.mac);
        Assert.True(received.TryTake(out s, 10000));
        PcmmMessage mute = json.Deserialize<PcmmMessage>(s);
        Assert.Equal((int)wsIPDSPVVXMessagesCodes.PCMM_MUTE_MIC, mute.code);
        Assert.True(mute.mute_or_handsfree);
        Assert.True(received.TryTake(out s, 10000));
        Assert.Equal((int)wsIPDSPVVXMessagesCodes.RESTART_SERVER, json.Deserialize<PcmmMessage>(s).code);
    }

    [Fact]
    public void PackageWhoseServerWentAwayIsNotSentAgainBeforeItIsBack()
    {
        toSend.Add(b => ((FakeVVXServer)b).SendBytes(Encoding.ASCII.GetBytes("Version:0.9")));
        toSend.CompleteAdding();
        WSManager.instance().connect();
        Assert.Equal("WS_CB_CONNECTED:", Next());
        // The "Version:0.9" frame ends in the wrong-version callback.
        Assert.Equal("WS_CB_VERSION_WRONG_VERSION:", Next());
        // The package of this version (1.0.0.0) stands beside the module; the server is gone.
        string msi = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(WSManager).Assembly.Location), WSManager.MSI_VXX_NAME + "_1.0.0.msi");
        System.IO.File.WriteAllBytes(msi, new byte[] { 1 });
        server.Stop();
        // Only the prefix of the callback caused by the server's stop is checked.
        Assert.StartsWith("WS_CB_", Next());
        WSManager.instance().sendMsiToVxxServer();
        System.IO.File.Delete(msi);
        // With the server gone, sending the package must not leave a transfer marked as in
        // progress.
        Assert.False(WSManager.instance().isMsiInProgress());
    }
}
