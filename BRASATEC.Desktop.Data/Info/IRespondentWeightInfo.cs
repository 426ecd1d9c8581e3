namespace BRASATEC.Desktop.Data.RespondentWeightInfo
{
    /// <summary>Weights respondents by a demographic variable (1-based; 0 means no weighting).</summary>
    public interface IRespondentWeightInfo
    {
        int WeightingVariable { get; set; }
        double GetRespondentWeight(double[] demographics);
    }
}
