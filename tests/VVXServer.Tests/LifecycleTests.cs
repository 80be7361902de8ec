using System.IO;
using Xunit;

// Server processes of their own: these tests end or restart them.
public class LifecycleTests
{
    [Fact]
    public void RestartsOnClientRequestAndExitsOnWatchdogRequest()
    {
        using (var server = new VVXServerProcess())
        {
            using (var client = server.Connect())
                client.Send(new { code = 35 });
            Assert.True(server.process.WaitForExit(15000));
            VVXServerProcess.WaitUntil(() => server.Watchdog("IS_VVXSERVER_OK") == "VVXSERV_OK", 30);
            Assert.Equal("VVXSERV_EXITING", server.Watchdog("EXIT_VVXSERVER"));
            VVXServerProcess.WaitUntil(() => server.Watchdog("IS_VVXSERVER_OK") == null, 10);
        }
    }

    [Fact]
    public void NetworkLossIsShownAndStopsTheServer()
    {
        // In a network namespace of its own, with one interface up that the test then takes down.
        using (var server = new VVXServerProcess("exec unshare -n /bin/sh -c 'ip link set lo up && ip link add v0 type veth peer name v1 && ip addr add 10.9.9.9/24 dev v0 && ip link set v0 up && ip link set v1 up && exec MONO'"))
        {
            System.Threading.Thread.Sleep(2000);
            System.Diagnostics.Process.Start("nsenter", "--net=/proc/" + server.process.Id + "/ns/net ip link set v0 down").WaitForExit();
            Assert.True(server.process.WaitForExit(15000));
            Assert.Contains("[toast] Network link down", server.Output);
        }
    }
}
