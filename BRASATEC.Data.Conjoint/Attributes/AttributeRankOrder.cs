namespace BRASATEC.Data.Conjoint.Attributes.Abstractions
{
    /// <summary>A priori order of an attribute's levels; the folders know only "no order".</summary>
    public enum AttributeRankOrder
    {
        OriginalOrder = 0,
        RankOrderNone = OriginalOrder
    }
}
