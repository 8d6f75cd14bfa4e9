/*
 * Downloads a file over HTTP, either with one blocking WebClient call or through a loop that
 * copies 1 KB chunks to disk while it updates a progress bar and four labels. The progress path
 * first asks the server for the length in a separate request, recreates the target file, then
 * reads and writes until the stream ends or the static stop flag set by downClose is seen. A
 * one-second timer turns the bytes counted between ticks into a speed string that the loop shows.
 * Outcomes go out through the Error event as codes 1 to 5.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Windows.Forms;
using ControlLib;

namespace PlayerUI.CommomCode
{
    /// <summary>
    /// Http下载类
    /// </summary>
    public class HttpDownLoad
    {

        /// <summary>
        /// 下载错误的类型
        /// </summary>
        /// <param name="errorCode"></param>
        public delegate void ErrorEventHandler(int errorCode);

        /// <summary>
        /// 下载错误事件
        /// </summary>
        public event ErrorEventHandler Error;


        /// <summary>
        /// 文件大小
        /// </summary>
        private long fileLength;

        /// <summary>
        /// 当前已下载大小
        /// </summary>
        private long downLength;

        /// <summary>
        /// 下载速度计时器
        /// </summary>
        private Timer time=new Timer();
        /// <summary>
        /// Value of downLength at the previous timer tick, so each tick measures only the bytes
        /// read since then.
        /// </summary>
        private long updownLength=0;
        /// <summary>
        /// Shown as the speed until the first tick replaces it.
        /// </summary>
        private string downkbStr="KB/s";

        /// <summary>
        /// 是否停止下载
        /// </summary>
        private static bool stopDown;
        /// <summary>
        /// The timer gets a one-second interval here but only runs while httpDownFile's progress
        /// path is active.
        /// </summary>
        public HttpDownLoad() {
            fileLength = 0;
            downLength = 0;
            stopDown = false;
            this.time.Interval = 1000;
            this.time.Tick += new EventHandler(time_Tick);

        }

        /// <summary>
        /// 计算下载速度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void time_Tick(object sender, EventArgs e)
        {
            // Bytes read in the last second become a rate, e.g. 204800 new bytes gives
            // "200.00KB/s".
            downkbStr = BToKb(downLength - updownLength);
            updownLength = downLength;

        }
        /// <summary>
        /// 下载任务
        /// </summary>
        /// <param name="url"></param>
        /// <param name="fileName"></param>
        public void httpDownFile(string url, string fileName, NProgressBar progressBar, List<Label> labels)
        {

            // Cleared first so that a stop requested during an earlier download does not end this
            // one at once.
            stopDown = false;

            Stream remoteStream = null;
            Stream localStream = null;

            try
            {
                //获取文件大小
                fileLength = getDownLength(url);
                downLength = 0;
                this.time.Enabled = true;

                // Zero means the length lookup failed (code 2 already raised) or the body is
                // empty, and nothing is fetched; a negative length, such as an unknown
                // Content-Length, raises code 1 instead.
                if (fileLength > 0)
                {
                    // A second request is opened for the body; the length came from the earlier
                    // request in getDownLength.
                    WebClient wc = new WebClient();

                    remoteStream = wc.OpenRead(url);

                    //如果创建文件成功
                    if (createFile(fileName))
                    {


                        // The first chunk is read before the file stream opens; createFile has
                        // already left an empty file for OpenOrCreate to open.
                        Byte[] buffer = new Byte[1024];
                        int readSize = remoteStream.Read(buffer, 0, 1024);
                        localStream = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Write);
                        while (readSize != 0)
                        {

                            //如果停止下载，则跳出循环
                            if (stopDown)
                                break;

                            // The count is updated before the write so the label and progress
                            // figures include this chunk.
                            downLength += readSize;

                            localStream.Write(buffer, 0, readSize);
                            readSize = remoteStream.Read(buffer, 0, 1024);
                            // Percent is computed in decimal and then truncated, e.g. 512000 of
                            // 1024000 bytes gives 50.
                            progressBar.Value = (int)((Decimal)downLength / fileLength * 100);
                            // Code 4 is raised on every pass while the bar stays at 100, until the
                            // stream ends.
                            if (progressBar.Value == 100)
                            {
                                labels[1].Text = "下载完成!";

                                if (Error != null)
                                    Error(4);

                            }
                            else
                            {
                                labels[1].Text = "正在下载.." + progressBar.Value + "%";
                            }
                            labels[0].Text = ("舞曲大小:" + BToMb(fileLength));
                            labels[2].Text = ("已下载大小:" + BToMb(downLength));
                            labels[3].Text = ("下载速度:" + downkbStr);

                            // Lets the timer tick, the labels repaint and a stop request arrive
                            // while this loop holds the UI thread.
                            Application.DoEvents();

                        }

                        localStream.Close();
                    }
                    remoteStream.Close();

                }
                else if (fileLength < 0 && Error != null)
                    Error(1);
            }
            catch (Exception e)
            {
                // Streams are closed here on failure; the normal path closes them after the loop.
                if (remoteStream != null)
                    remoteStream.Close();
                if (localStream != null)
                    localStream.Close();
                if(Error!=null)
                    Error(1);
            }
            finally {
                // Runs on every outcome, so code 5 always follows a progress download, even after
                // codes 1, 2 or 3.
                this.time.Enabled = false;
                if (Error != null)
                    Error(5);
            }
        }
        /// <summary>
        /// 转换为Mb单位
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
       public string BToMb(long length) {

           // Two decimals of megabytes, e.g. 1572864 bytes gives "1.50MB".
           return (length / 1024.0 / 1024.0).ToString("f2")+"MB";

        }
       /// <summary>
       /// 转换为KB/s单位
       /// </summary>
       /// <param name="length"></param>
       /// <returns></returns>
       public string BToKb(long length)
       {

           return (length / 1024.0).ToString("f2") + "KB/s";

       }
        /// <summary>
        /// http直接下载函数
        /// </summary>
        /// <param name="url"></param>
        /// <param name="fileName"></param>
        public void httpDownFile(string url, string fileName)
        {
            // Blocks until the whole file is written, with no progress or speed updates and no
            // code 5; any failure raises code 1.
            try
            {
                WebClient wc = new WebClient();
                wc.DownloadFile(url, fileName);
            }
            catch (Exception e)
            {
                if (Error != null)
                    Error(1);
            }
        } 

        /// <summary>
        /// 获取文件大小
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        private long getDownLength(string url) {

            try
            {
                WebRequest wReq = WebRequest.Create(url);
                WebResponse wResp = wReq.GetResponse();
                wResp.Close();
                // The length is read after the response is closed; only headers are needed, not
                // the body.
                return wResp.ContentLength;
            }
            catch (Exception e)
            {
                if (Error != null)
                    Error(2);
                // Zero makes httpDownFile skip the download without raising code 1 as well.
                return 0;
            }

        }

        /// <summary>
        /// 创建文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private bool createFile(string fileName)
        {

            try
            {
                // An existing file is deleted and an empty one created, so the download never
                // appends to old content.
                if (File.Exists(fileName))
                    File.Delete(fileName);
                File.Create(fileName).Close();

                return true;
            }
            catch (Exception e)
            {
                if (Error != null)
                    Error(3);

                // On false httpDownFile skips the copy loop but still closes the remote stream.
                return false;
            }

        }

        /// <summary>
        /// 停止下载
        /// </summary>
        /// <returns></returns>
        public void downClose()
        {
                // Seen only at the top of the copy loop, which then breaks and leaves a partial
                // file on disk.
                stopDown = true;
        }
    }
}
