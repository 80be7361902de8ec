/*
 * Sends JSON messages through WSManager's processNoeMessage to build a 32-item list box and an
 * action box, both anchored to NOEManager.CS_OBJECTID. It then reads both objects back from
 * NOEManager.objects and checks that each label, value and ownership arrived unchanged.
 */
using WSVVXManager;
using Xunit;

namespace AlsaVo.Tests
{
    /// <summary>
    /// The native NOE structs follow the pointer size: labelled items that come through the
    /// websocket path (JSON, noeCallback, CopySerialToUnsafe, WndProc, set_*) reach the widgets intact.
    /// </summary>
    [Collection("display")]
    public class StructLayoutTests
    {
        Display d;
        public StructLayoutTests(Display d) { this.d = d; }

        /// <summary>
        /// Wraps the JSON in a noeCallbackMessage with wparam 0 and hands it to the WSManager
        /// singleton; the code picks which kind of message it is.
        /// </summary>
        void noe(int code, string json)
        {
            WSManager.instance().processNoeMessage(new noeCallbackMessage { code = code, wparam = 0, data = json });
            d.run(() => { });
        }

        [Fact]
        public void ListBoxAndActionBoxGetEveryLabelAndValue()
        {
            string items = "";
            // Each entry starts with a comma so that it can follow "active":255 inside one object;
            // ownership 1 + i % 2 alternates, e.g. i=1 gives 2 and i=2 gives 1.
            for (int i = 1; i <= 32; i++)
                items += ",\"item" + i + "\":{\"label\":\"Label " + i + " é\",\"value\":\"Value " + i + "\",\"ownership\":" + (1 + i % 2) + "}";
            noe(34, "{\"objectid\":4000,\"anchorid\":" + NOEManager.CS_OBJECTID + ",\"grid\":1,\"w\":20,\"h\":6,\"visible\":true,\"count\":32,\"realcount\":32,\"active\":255" + items + "}");
            noe(31, "{\"objectid\":4001,\"anchorid\":" + NOEManager.CS_OBJECTID + ",\"grid\":1,\"y\":7,\"w\":10,\"h\":1,\"visible\":true,\"label\":\"Call back\",\"value\":\"5678\",\"ownership\":2}");

            var list = (NOEListBox)NOEManager.objects[(ushort)4000];
            Assert.Equal(32, list.items.Count);
            for (int i = 1; i <= 32; i++)
            {
                // The items list is zero-based, so item i sits at index i - 1.
                var item = (NOEListBox.ListBoxItem)list.items[i - 1];
                Assert.Equal("Label " + i + " é", item.label.Replace("#!?%&@#", "")); // drawing marks a label drawn
                Assert.Equal("Value " + i, item.value);
                Assert.Equal(1 + i % 2, item.ownership);
            }
            var box = (NOEActionBox)NOEManager.objects[(ushort)4001];
            Assert.Equal("Call back", box.label);
            Assert.Equal("5678", box.value);
            Assert.Equal(2, box.ownership);

            noe(49, "{\"objectid\":4000,\"anchorid\":" + NOEManager.CS_OBJECTID + "}");
            noe(73, "{\"objectid\":4001,\"anchorid\":" + NOEManager.CS_OBJECTID + "}");
        }
    }
}
