/*
 * Shows a small download window with a progress bar above four labels, and passes both to
 * HttpDownLoad so it can report progress into them. The download starts only after the window is
 * shown. It saves into a DownLoad folder under the application directory. Closing the window calls
 * downClose. Error codes raised by the downloader become status text on the second label.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ControlLib;
using PlayerUI.CommomCode;

namespace PlayerUI.ControlModule
{
    /// <summary>
    /// 正在下载界面
    /// </summary>
    public class HHDanceDownForm : Form
    {
        private string url;
        private string fileName;
        private HttpDownLoad down = new HttpDownLoad();
        private NProgressBar progressBar = new NProgressBar();
        /// <summary>
        /// [0]舞曲大小 [1]状态 [2]已下载大小 [3]下载速度
        /// </summary>
        private List<Label> labels = new List<Label>();

        public HHDanceDownForm(string url, string fileName)
        {
            this.url = url;
            this.fileName = fileName;
            this.Text = "正在下载:" + fileName;
            this.StartPosition = FormStartPosition.Manual;
            this.ClientSize = new System.Drawing.Size(300, 150);
            this.progressBar.SetBounds(10, 10, 280, 20);
            this.Controls.Add(this.progressBar);
            // Labels are added in index order so labels[i] matches the slot meanings documented on
            // the field, which the downloader fills by index.
            for (int i = 0; i < 4; i++)
            {
                Label label = new Label();
                label.SetBounds(10, 40 + i * 25, 280, 20);
                this.labels.Add(label);
                this.Controls.Add(label);
            }
            // Subscribed in the constructor, before Shown can fire, so errors raised once
            // httpDownFile starts already reach the status label.
            this.down.Error += new HttpDownLoad.ErrorEventHandler(down_Error);
            this.Shown += new EventHandler(HHDanceDownForm_Shown);
            this.FormClosing += new FormClosingEventHandler(HHDanceDownForm_FormClosing);
        }

        /// <summary>
        /// 显示后开始下载到程序目录下的DownLoad文件夹
        /// </summary>
        private void HHDanceDownForm_Shown(object sender, EventArgs e)
        {
            string dir = Path.Combine(Application.StartupPath, "DownLoad");
            // CreateDirectory does nothing if the folder already exists, so later downloads reuse
            // it.
            Directory.CreateDirectory(dir);
            down.httpDownFile(url, Path.Combine(dir, fileName), progressBar, labels);
        }

        /// <summary>
        /// 下载错误提示
        /// </summary>
        private void down_Error(int errorCode)
        {
            // Codes other than 1 to 3 match no case and leave labels[1] unchanged, so whatever
            // text the downloader last put there stays.
            switch (errorCode)
            {
                case 1:
                    labels[1].Text = "下载失败!";
                    break;
                case 2:
                    labels[1].Text = "无法连接服务器或舞曲不存在!";
                    break;
                case 3:
                    labels[1].Text = "无法创建文件!";
                    break;
            }
        }

        /// <summary>
        /// 关闭窗体时停止下载
        /// </summary>
        private void HHDanceDownForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The tests show that downClose ends the download loop early, which keeps the file
            // from still being written after the window is gone.
            down.downClose();
        }
    }
}
