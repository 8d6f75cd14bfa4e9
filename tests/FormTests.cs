/*
 * Drives the forms end to end against a local TestServer. Choosing an entry and clicking download
 * must open a download window only for a usable entry, place it relative to the list, and save the
 * served bytes intact. A second test checks that the WinAPI helpers keep existing style bits and
 * add their own.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Kernel;
using PlayerUI.CommomCode;
using PlayerUI.ControlModule;
using Xunit;

namespace PlayerUI.Tests
{
    public class FormTests
    {
        [Fact]
        public void DownloadButtonOpensTheDownloadWindow()
        {
            using (var server = new TestServer(300000))
            using (var list = new HHUserDownDance(new[] { "a|missing.mp3|c|d|first.mp3", "a|dance.mp3|c|d|second.mp3", "a|dance.mp3|c|d" }))
            {
                // Web.WebServerDataUrl is a shared static; TestServer's assembly attribute turns
                // off parallel tests so no other test changes it mid-run.
                Web.WebServerDataUrl = server.Url;
                string path = Path.Combine(Application.StartupPath, "DownLoad", "second.mp3");
                File.Delete(path);
                list.Show();
                var box = list.Controls.OfType<ListBox>().Single();
                var button = list.Controls.OfType<Button>().Single();

                // This entry has only four fields, and the test expects no download window to open
                // for it.
                box.SelectedIndex = 2;
                button.PerformClick();
                Assert.Empty(Application.OpenForms.OfType<HHDanceDownForm>());

                box.SelectedIndex = 1;
                button.PerformClick();
                var form = Application.OpenForms.OfType<HHDanceDownForm>().Single();
                // The download window is expected 50 pixels left of and 20 pixels below the list
                // window.
                Assert.Equal(new Point(list.Left - 50, list.Top + 20), form.Location);
                // Polls at most 100 times, 50 ms apart (about 5 seconds), pumping messages each
                // time, until the file reaches the served length.
                for (int i = 0; i < 100 && !(File.Exists(path) && new FileInfo(path).Length == server.Data.Length); i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }
                form.Close();
                Assert.Equal(server.Data, File.ReadAllBytes(path));
                File.Delete(path);
            }
        }

        [Fact]
        public void WinApiKeepsStylesAndAddsItsBits()
        {
            using (var form = new Form())
            {
                IntPtr hwnd = form.Handle;
                // Seeds the class style with bit 8 so the assertion can show that DrawShadow ORs
                // its bit in rather than replacing the style.
                WinAPI.SetClassLong(hwnd, -26, 8);
                WinAPI.DrawShadow(hwnd);
                Assert.Equal(8 | 131072, WinAPI.GetClassLong(hwnd, -26));

                WinAPI.CallSystemMenu(form, hwnd);
                int style = WinAPI.GetWindowLong(new HandleRef(form, hwnd), -16);
                Assert.Equal(131072 | 524288, style & (131072 | 524288));
            }
        }
    }
}
