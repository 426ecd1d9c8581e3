/*
 * Holds two respondent-count limits as public constants, readable without creating any instance.
 */
namespace BRASATEC.Desktop.Data.Cbc.Hb.Project
{
    public abstract class CBCHBLimits_v5_0_0
    {
        #region Constants

        public const int MaxLabRespondents = 250;
        public const int MaxDemoRespondents = 5;

        #endregion
        #region Constructors

        /// <summary>
        /// The class is abstract and this constructor protected, so only derived types can
        /// construct it.
        /// </summary>
        protected CBCHBLimits_v5_0_0() {}
        #endregion
    }
}
