// Stands in for TradeWright.UI.Forms (the TabControlExtra tab control library), which no registry here serves.
namespace TradeWright.UI.Forms
{
    /// <summary>How the tabs are drawn: as the plain tab control does, or flat with the provider's colours.</summary>
    public enum TabStyle
    {
        Default,
        VisualStudio
    }

    /// <summary>How a tab's two colours blend: top to bottom.</summary>
    public enum BlendStyle
    {
        Normal
    }
}
