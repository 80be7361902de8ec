/*
 * Checks that the POST /Call handler leaves the called number out of its log when the ini enables
 * masking, while still handing the full number to the registered callback. Each run writes its own
 * ini file and captures log4net output in memory.
 */
using System;
using System.IO;
using System.Linq;
using log4net.Appender;
using Xunit;
using ZalmeTro;

namespace ZalmeTro.Tests
{
    public class CallServiceTests : IRestServerCallback
    {
        /// <summary>
        /// Set by CallActionCb, so after CallAction returns it holds the data the service passed
        /// back.
        /// </summary>
        CallData received;
        public void CallActionCb(CallData call) { received = call; }

        /// <summary>
        /// Runs POST /Call's handler with the ini flag given and returns what it logged.
        /// </summary>
        string callAction(string mask)
        {
            // The trailing slash is needed because file paths below are built by plain
            // concatenation.
            string dir = Path.Combine(Path.GetTempPath(), "zalmetro-tests-" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(dir);
            File.WriteAllText(dir + "MyPhoneIPDesktop.ini", "[INIT]\nmaskExternalCallNumber=" + mask + "\n");
            Environment.SetEnvironmentVariable("INI_LOCATION", dir);
            var memory = new MemoryAppender();
            log4net.Config.BasicConfigurator.Configure(memory);
            // Registered before the call so the callback receives its data.
            CallService.registerCallBack(this);
            new CallService().CallAction(new CallData { action = "MakeCall", data1 = "0612345678", data2 = "Bob" });
            return string.Join("\n", memory.GetEvents().Select(e => e.RenderedMessage));
        }

        [Fact]
        public void NumbersLeftOutOfTheLogWhenMasked()
        {
            string logged = callAction("1");
            // The action must still be logged, and the callback must get the number unmasked.
            Assert.Contains("MakeCall", logged);
            Assert.DoesNotContain("0612345678", logged);
            Assert.Equal("0612345678", received.data1);
        }
    }
}
