/*
 * Exercises HttpDownLoad against a local TestServer, recording every Error code in order. With a
 * bar and labels, success raises 4 then 5, and each failure raises its own code followed by 5. A
 * 404 gives 2, a response with no length gives 1, and an uncreatable file gives 3. The tests also
 * check that downClose cuts a download short, that the two-argument overload raises nothing on
 * success, and the size and speed text formats. xUnit builds a new instance per test, so codes,
 * labels and the temp file start fresh each time.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ControlLib;
using PlayerUI.CommomCode;
using Xunit;

namespace PlayerUI.Tests
{
    public class HttpDownLoadTests
    {
        private readonly List<int> codes = new List<int>();
        private readonly List<Label> labels = new List<Label> { new Label(), new Label(), new Label(), new Label() };
        private readonly NProgressBar bar = new NProgressBar();
        /// <summary>
        /// GetTempFileName creates an empty file, so the target already exists; the 404 test
        /// deletes it first to show a failed request leaves no file behind.
        /// </summary>
        private readonly string file = Path.GetTempFileName();

        private HttpDownLoad NewDown()
        {
            var down = new HttpDownLoad();
            // Method-group subscription: each raised code is appended in order, so tests can
            // compare the exact sequence.
            down.Error += codes.Add;
            return down;
        }

        [Fact]
        public void DownloadsWithProgress()
        {
            using (var server = new TestServer(1572864))
            {
                NewDown().httpDownFile(server.Url + "dance.mp3", file, bar, labels);

                Assert.Equal(server.Data, File.ReadAllBytes(file));
                Assert.Equal(100, bar.Value);
                // 1572864 bytes is 1.5 × 1048576, shown with two decimals.
                Assert.Equal("舞曲大小:1.50MB", labels[0].Text);
                Assert.Equal("下载完成!", labels[1].Text);
                Assert.Equal("已下载大小:1.50MB", labels[2].Text);
                Assert.Equal(new[] { 4, 5 }, codes);
            }
        }

        [Fact]
        public void ErrorPathsGiveTheirCodeThenFive()
        {
            using (var server = new TestServer(4096))
            {
                File.Delete(file);
                NewDown().httpDownFile(server.Url + "missing.mp3", file, bar, labels);
                Assert.Equal(new[] { 2, 5 }, codes);
                Assert.False(File.Exists(file));

                codes.Clear();
                // A chunked response has no Content-Length, and this case is expected to raise 1
                // then 5.
                NewDown().httpDownFile(server.Url + "dance.mp3?chunked", file, bar, labels);
                Assert.Equal(new[] { 1, 5 }, codes);

                // Two failed files in a row must not hold the server's two connections.
                codes.Clear();
                for (int i = 0; i < 2; i++)
                    NewDown().httpDownFile(server.Url + "dance.mp3", Path.Combine(file, "no", "dance.mp3"), bar, labels);
                Assert.Equal(new[] { 3, 5, 3, 5 }, codes);
                codes.Clear();
                NewDown().httpDownFile(server.Url + "dance.mp3", file, bar, labels);
                Assert.Equal(new[] { 4, 5 }, codes);
            }
        }

        [Fact]
        public void DownCloseStopsTheLoop()
        {
            using (var server = new TestServer(200000))
            {
                var down = NewDown();
                // The first status-label change calls downClose from inside the download, so fewer
                // than the 200000 bytes get written and only 5 is raised.
                labels[1].TextChanged += (s, e) => down.downClose();
                down.httpDownFile(server.Url + "dance.mp3", file, bar, labels);

                Assert.True(new FileInfo(file).Length < server.Data.Length);
                Assert.Equal(new[] { 5 }, codes);
            }
        }

        [Fact]
        public void DownloadsDirectly()
        {
            using (var server = new TestServer(4096))
            {
                // The two-argument overload takes no bar or labels: success raises nothing, and a
                // 404 raises only 1.
                NewDown().httpDownFile(server.Url + "dance.mp3", file);
                Assert.Equal(server.Data, File.ReadAllBytes(file));
                Assert.Empty(codes);

                NewDown().httpDownFile(server.Url + "missing.mp3", file);
                Assert.Equal(new[] { 1 }, codes);
            }
        }

        [Fact]
        public void ConvertsUnits()
        {
            var down = new HttpDownLoad();
            // 1572864 / 1048576 = 1.50 MB; 2097152 / 1024 = 2048.00 KB, suffixed as a per-second
            // rate.
            Assert.Equal("1.50MB", down.BToMb(1572864));
            Assert.Equal("2048.00KB/s", down.BToKb(2097152));
        }
    }
}
