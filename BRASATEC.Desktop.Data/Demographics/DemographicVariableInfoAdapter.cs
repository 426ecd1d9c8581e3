namespace BRASATEC.Desktop.Legacy.Demographics
{
    /// <summary>Shows demographic data as a list of variables (0-based) for filter and weight choices.</summary>
    public class DemographicVariableInfoAdapter
    {
        private readonly IDemographicData _data;

        public DemographicVariableInfoAdapter(IDemographicData data)
        {
            _data = data;
        }

        private bool IsAvailable => _data != null && _data.IsDemographicDataAvailable;

        public int VariableCount => IsAvailable ? _data.DemographicLabels.Count : 0;

        public string GetVariableLabel(int index) => _data.GetDemographicLabel(index);
    }
}
