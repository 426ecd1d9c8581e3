// Stands in for TradeWright.UI.Forms (the TabControlExtra tab control library), which no registry here serves.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace TradeWright.UI.Forms
{
    /// <summary>A tab control that, in the VisualStudio style, draws its tabs itself with the provider's colours.</summary>
    public class TabControlExtra : TabControl
    {
        private TabStyle _style;
        private int _hotIndex = -1;

        public TabControlExtra() => DisplayStyleProvider = new TabStyleProvider(this);

        public TabStyleProvider DisplayStyleProvider { get; }

        public TabStyle DisplayStyle
        {
            get => _style;
            set
            {
                _style = value;
                DrawMode = value == TabStyle.Default ? TabDrawMode.Normal : TabDrawMode.OwnerDrawFixed;
                Invalidate();
            }
        }

        /// <summary>
        /// The library can also draw each tab's image and, with ShowTabCloser set, a closer button.
        /// This stub draws neither: it only fills each tab with the gradient, draws its border and
        /// centres its text.
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            var p = DisplayStyleProvider;
            Color fill1, fill2, text, border;
            if (!Enabled) { (fill1, fill2, text, border) = (p.TabColorDisabled1, p.TabColorDisabled2, p.TextColorDisabled, p.BorderColorDisabled); }
            else if (e.Index == SelectedIndex && Focused && p.FocusTrack) { (fill1, fill2, text, border) = (p.TabColorFocused1, p.TabColorFocused2, p.TextColorFocused, p.BorderColorFocused); }
            else if (e.Index == SelectedIndex) { (fill1, fill2, text, border) = (p.TabColorSelected1, p.TabColorSelected2, p.TextColorSelected, p.BorderColorSelected); }
            else if (e.Index == _hotIndex && p.HotTrack) { (fill1, fill2, text, border) = (p.TabColorHighLighted1, p.TabColorHighLighted2, p.TextColorHighlighted, p.BorderColorHighlighted); }
            else { (fill1, fill2, text, border) = (p.TabColorUnSelected1, p.TabColorUnSelected2, p.TextColorUnselected, p.BorderColorUnselected); }

            var bounds = e.Bounds;
            int alpha = (int)(255 * System.Math.Max(0F, System.Math.Min(1F, p.Opacity)));
            using (var brush = new LinearGradientBrush(bounds, Color.FromArgb(alpha, fill1), Color.FromArgb(alpha, fill2), LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(brush, bounds);
            }
            using (var pen = new Pen(border))
            {
                e.Graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            }
            TextRenderer.DrawText(e.Graphics, TabPages[e.Index].Text, Font, bounds, text,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int hot = -1;
            for (int i = 0; i < TabCount; i++)
            {
                if (GetTabRect(i).Contains(e.Location)) { hot = i; }
            }
            SetHot(hot);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave(e);
            SetHot(-1);
        }

        private void SetHot(int index)
        {
            if (index == _hotIndex) { return; }
            _hotIndex = index;
            if (DrawMode == TabDrawMode.OwnerDrawFixed) { Invalidate(); }
        }
    }
}
