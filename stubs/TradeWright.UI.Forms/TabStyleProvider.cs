// Stands in for TradeWright.UI.Forms (the TabControlExtra tab control library), which no registry here serves.
using System.Drawing;
using System.Windows.Forms;

namespace TradeWright.UI.Forms
{
    /// <summary>The colours and metrics a <see cref="TabControlExtra"/> draws its tabs with.</summary>
    public class TabStyleProvider
    {
        private readonly TabControlExtra _owner;

        internal TabStyleProvider(TabControlExtra owner) => _owner = owner;

        public BlendStyle BlendStyle { get; set; }
        public bool FocusTrack { get; set; }
        public bool HotTrack { get; set; } = true;
        public float Opacity { get; set; } = 1F;
        /// <summary>
        /// In this stub Overlap, SelectedTabIsLarger, ShowTabCloser, ImageAlign and TabPageMargin
        /// are only stored and change nothing that is drawn. In the library they shape the tabs and
        /// add the closer.
        /// </summary>
        public int Overlap { get; set; }
        public bool SelectedTabIsLarger { get; set; }
        public bool ShowTabCloser { get; set; }
        public ContentAlignment ImageAlign { get; set; } = ContentAlignment.MiddleRight;
        public Padding TabPageMargin { get; set; } = new Padding(1);

        /// <summary>Space around each tab's text; passed to the tab control.</summary>
        public Point Padding { get => _owner.Padding; set => _owner.Padding = value; }

        public Color BorderColorDisabled { get; set; } = SystemColors.ControlLight;
        public Color BorderColorFocused { get; set; } = SystemColors.ControlDark;
        public Color BorderColorHighlighted { get; set; } = SystemColors.ControlDark;
        public Color BorderColorSelected { get; set; } = SystemColors.ControlDark;
        public Color BorderColorUnselected { get; set; } = SystemColors.ControlDark;

        /// <summary>
        /// In this stub every closer colour stays Color.Empty and no code reads any of them.
        /// </summary>
        public Color CloserButtonFillColorFocused { get; set; }
        public Color CloserButtonFillColorFocusedActive { get; set; }
        public Color CloserButtonFillColorHighlighted { get; set; }
        public Color CloserButtonFillColorHighlightedActive { get; set; }
        public Color CloserButtonFillColorSelected { get; set; }
        public Color CloserButtonFillColorSelectedActive { get; set; }
        public Color CloserButtonFillColorUnselected { get; set; }
        public Color CloserButtonOutlineColorFocused { get; set; }
        public Color CloserButtonOutlineColorFocusedActive { get; set; }
        public Color CloserButtonOutlineColorHighlighted { get; set; }
        public Color CloserButtonOutlineColorHighlightedActive { get; set; }
        public Color CloserButtonOutlineColorSelected { get; set; }
        public Color CloserButtonOutlineColorSelectedActive { get; set; }
        public Color CloserButtonOutlineColorUnselected { get; set; }
        public Color CloserColorFocused { get; set; }
        public Color CloserColorFocusedActive { get; set; }
        public Color CloserColorHighlighted { get; set; }
        public Color CloserColorHighlightedActive { get; set; }
        public Color CloserColorSelected { get; set; }
        public Color CloserColorSelectedActive { get; set; }
        public Color CloserColorUnselected { get; set; }

        public Color PageBackgroundColorDisabled { get; set; } = SystemColors.Control;
        public Color PageBackgroundColorFocused { get; set; } = SystemColors.ControlLight;
        public Color PageBackgroundColorHighlighted { get; set; } = SystemColors.Control;
        public Color PageBackgroundColorSelected { get; set; } = SystemColors.ControlLightLight;
        public Color PageBackgroundColorUnselected { get; set; } = SystemColors.Control;

        public Color TabColorDisabled1 { get; set; } = SystemColors.Control;
        public Color TabColorDisabled2 { get; set; } = SystemColors.Control;
        public Color TabColorFocused1 { get; set; } = SystemColors.ControlLight;
        public Color TabColorFocused2 { get; set; } = SystemColors.ControlLight;
        public Color TabColorHighLighted1 { get; set; } = SystemColors.Control;
        public Color TabColorHighLighted2 { get; set; } = SystemColors.Control;
        public Color TabColorSelected1 { get; set; } = SystemColors.ControlLightLight;
        public Color TabColorSelected2 { get; set; } = SystemColors.ControlLightLight;
        public Color TabColorUnSelected1 { get; set; } = SystemColors.Control;
        public Color TabColorUnSelected2 { get; set; } = SystemColors.Control;

        public Color TextColorDisabled { get; set; } = SystemColors.ControlDark;
        public Color TextColorFocused { get; set; } = SystemColors.ControlText;
        public Color TextColorHighlighted { get; set; } = SystemColors.ControlText;
        public Color TextColorSelected { get; set; } = SystemColors.ControlText;
        public Color TextColorUnselected { get; set; } = SystemColors.ControlText;
    }
}
