/*
 * Draws a round status lamp filled with the chosen color when on and with a darker shade when off.
 * Setting either property repaints the lamp.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AlleRex
{
    // 상태 표시 램프: On 이면 Color, 아니면 어둡게
    class LedBulb : Control
    {
        private Color _color = Color.Red;
        private bool _on = true;

        public LedBulb()
        {
            // SupportsTransparentBackColor has to be enabled before BackColor is set to
            // Transparent, because the control rejects that value otherwise.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
        }

        public Color Color
        {
            get { return _color; }
            set { _color = value; Invalidate(); }
        }

        public bool On
        {
            get { return _on; }
            set { _on = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Color color = _on ? _color : ControlPaint.Dark(_color);
            // The diameter leaves a one-pixel margin: a 20x16 control gives 14, drawn from (1,1).
            int nSize = System.Math.Min(Width, Height) - 2;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // The outline is drawn in a darker shade of the fill color.
            using (SolidBrush brush = new SolidBrush(color))
            using (Pen pen = new Pen(ControlPaint.Dark(color)))
            {
                e.Graphics.FillEllipse(brush, 1, 1, nSize, nSize);
                e.Graphics.DrawEllipse(pen, 1, 1, nSize, nSize);
            }
        }
    }
}
