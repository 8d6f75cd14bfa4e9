/*
 * Fills a bar from the left whose width is Value percent of the control's width, and repaints
 * whenever Value is set.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ControlLib
{
    /// <summary>
    /// 下载进度条
    /// </summary>
    public class NProgressBar : Control
    {
        private int _value;

        /// <summary>
        /// 进度百分比; 超过100也不抛异常
        /// </summary>
        public int Value
        {
            get { return _value; }
            set { _value = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Integer arithmetic truncates: a width of 280 at Value 33 gives 280*33/100 = 92
            // pixels.
            e.Graphics.FillRectangle(Brushes.SteelBlue, 0, 0, Width * _value / 100, Height);
        }
    }
}
