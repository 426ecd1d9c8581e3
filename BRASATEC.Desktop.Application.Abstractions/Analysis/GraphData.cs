namespace BRASATEC.Analysis.LegacyHb
{
    /// <summary>What the HB convergence graph plots: the current draws or their exponential moving averages.</summary>
    public enum GraphData
    {
        Normal,
        ExpAverages,
        Default = Normal
    }

    /// <summary>Settings that choose the HB graph data.</summary>
    public interface IGraphData
    {
        GraphData GraphData { get; }
    }
}
