/*
 * Opens the window that shows a download, keeping at most one open at a time, and maps type codes
 * to category names. OpenDanceDownForm parses a pipe-separated record, builds the address from the
 * server base plus one field, and either shows a new window placed beside the caller's form or
 * brings the existing one forward with a notice.
 */
using System;
using System.Windows.Forms;
using PlayerUI.ControlModule;
using Kernel;

namespace PlayerUI.CommomCode
{
    /// <summary>
    /// 窗体工具类
    /// </summary>
    public class OpenForm
    {
        /// <summary>
        /// The single download window; recreated only after it has been closed and disposed.
        /// </summary>
        private static HHDanceDownForm _HHDanceDownForm;

        /// <summary>
        /// 打开正在下载界面
        /// </summary>
        public static void OpenDanceDownForm(string data,HHUserDownDance userform) {

            string[] array = data.Split('|');

            // Records with any other field count are ignored without a message.
            if (array.Length == 5)
            {
                if (_HHDanceDownForm == null || _HHDanceDownForm.IsDisposed)
                {
                    // Field 1 is appended to the server base address; field 4 is passed to the
                    // window as given.
                    _HHDanceDownForm = new HHDanceDownForm(Web.WebServerDataUrl + array[1], array[4]);
                    // Places the window 50 pixels left of and 20 pixels below the calling form's
                    // top-left corner.
                    _HHDanceDownForm.Location = new System.Drawing.Point(userform.Left - 50, userform.Top + 20);
                    _HHDanceDownForm.Show();
                }
                else
                {
                    _HHDanceDownForm.Activate();
                    MessageBox.Show("同时只能下载一首舞曲", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

            }
        }
        /// <summary>
        /// 舞曲类型
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private static string DanceType(string type) {
            

            // Codes "1" to "5" map to category labels; any other value, including null, gives an
            // empty string.
            switch (type)
            {
                case "1":
                    return "现场舞曲";
                case "2":
                    return "中文舞曲";
                case "3":
                    return "英文舞曲";
                case "4":
                    return "慢摇舞曲";
                case "5":
                    return "非主流舞曲";
                default:
                    return "";
            }
        }
    }
}
