namespace BRASATEC.Desktop.Data.Cluster.Project
{
    /// <summary>
    /// Class used to contain variable inclusion settings.
    /// </summary>
    public class VariableFilter
    {
        /// <summary>
        /// Variable label
        /// </summary>
		public string Label { get; set; }
        /// <summary>
        /// Indicates whether a variable is included in an analysis.
        /// </summary>
        public bool Include { get; set; }

        /// <summary>
        /// Clone method
        /// </summary>
        /// <returns>Deep copy of a VariableFilter object.</returns>
		public VariableFilter Clone()
        {
            // Both members are a bool and a string, so copying them gives an independent object.
            var clone = new VariableFilter();
            clone.Include = this.Include;
            clone.Label = this.Label;
            return clone;
        }
    }
}
