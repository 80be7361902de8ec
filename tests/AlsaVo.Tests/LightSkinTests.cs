/*
 * Checks that, under the light theme, a date box drawn on its home bar shows white text over a
 * dark background. Code 66 creates the box (the date row of the kinds table in NOEManagerTests).
 * The display is then repainted on its window thread while every pixel colour inside the box's
 * scaled bounds is collected. Code 68 deletes the box afterwards.
 */
using System.Collections.Generic;
using System.Drawing;
using WSVVXManager;
using Xunit;

namespace AlsaVo.Tests
{
    [Collection("display")]
    public class LightSkinTests
    {
        Display d;
        public LightSkinTests(Display d) { this.d = d; }

        /// <summary>
        /// Builds the JSON by hand for object 930 anchored on NOEManager.CS_OBJECTID; fields is
        /// appended inside the braces, so it must start with a comma or be empty.
        /// </summary>
        void noe(int code, string fields)
        {
            WSManager.instance().processNoeMessage(new noeCallbackMessage { code = code, data = "{\"objectid\":930,\"anchorid\":" + NOEManager.CS_OBJECTID + fields + "}" });
        }

        [Fact]
        public void LightSkin_DateRowTextShowsOnItsHomeBar()
        {
            d.run(() => d.noe.useTheme(guiThemes.LIGHT));
            noe(66, ",\"grid\":1,\"w\":10,\"h\":1,\"visible\":true,\"halign\":1,\"format\":\"A\"");
            var colours = new HashSet<Color>();
            d.run(() =>
            {
                d.noe.Refresh();
                NOEWidget box = (NOEWidget)NOEManager.objects[(ushort)930];
                for (int x = (int)(box.absoluteX * NOEScreen.SCALE_X); x < (int)((box.absoluteX + box.absoluteWidth) * NOEScreen.SCALE_X); x++)
                    for (int y = (int)(box.absoluteY * NOEScreen.SCALE_Y); y < (int)((box.absoluteY + box.absoluteHeight) * NOEScreen.SCALE_Y); y++)
                        colours.Add(d.noe.buffImage.GetPixel(x, y));
            });
            noe(68, "");
            // NOEDateBox writes white on the home bar, which the light skin's art keeps dark.
            Assert.Contains(Color.FromArgb(255, 255, 255), colours);
            Assert.Contains(Color.FromArgb(0, 0, 0), colours);
        }
    }
}
