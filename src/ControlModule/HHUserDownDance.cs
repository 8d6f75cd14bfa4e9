/*
 * Lists the entry strings it is given. When the download button is clicked, it hands the selected
 * entry and this form to OpenForm, which opens a download window for it.
 */
using System;
using System.Windows.Forms;
using PlayerUI.CommomCode;

namespace PlayerUI.ControlModule
{
    /// <summary>
    /// 舞曲列表界面
    /// </summary>
    public class HHUserDownDance : Form
    {
        private ListBox listBox = new ListBox();
        private Button btnDown = new Button();

        public HHUserDownDance(string[] data)
        {
            this.Text = "舞曲列表";
            this.ClientSize = new System.Drawing.Size(400, 300);
            this.listBox.SetBounds(10, 10, 380, 240);
            this.listBox.Items.AddRange(data);
            this.btnDown.SetBounds(10, 260, 80, 30);
            this.btnDown.Text = "下载";
            this.btnDown.Click += new EventHandler(btnDown_Click);
            this.Controls.Add(this.listBox);
            this.Controls.Add(this.btnDown);
        }

        /// <summary>
        /// 下载选中的舞曲
        /// </summary>
        private void btnDown_Click(object sender, EventArgs e)
        {
            // Clicking with nothing selected does nothing; otherwise the entry is passed as the
            // raw string, unparsed.
            if (listBox.SelectedItem != null)
                OpenForm.OpenDanceDownForm((string)listBox.SelectedItem, this);
        }
    }
}
