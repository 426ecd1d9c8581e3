namespace BRASATEC.Analysis.LegacyHb
{
    public static class GraphDataExtensions
    {
        /// <summary>The graph data choice as the engine settings field (0 population averages, 1 exponential moving averages).</summary>
        public static short ToInt16(this GraphData graphData) => (short)graphData;
    }
}
