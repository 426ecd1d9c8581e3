/*
 * Holds the settings for one model: numeric and boolean values kept in setting wrappers, plus an
 * alpha matrix and a prior covariance matrix. Each property setter writes to its wrapper only when
 * the value differs, then calls SetDirty, which raises DirtyChanged to subscribers. Subscribing to
 * DirtyChanged also adds the same handler to both matrices, so listeners hear matrix edits
 * directly, while this object's IsDirty is not changed by them. QueryErrors adds an Error for each
 * checked numeric wrapper whose IsValid is false and for each alpha matrix result, each prefixed
 * with the model name taken from the dependencies dictionary.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo;

namespace BRASATEC.Desktop.Data.HbReg.Project
{
    public class HBProjectSettings : IHBProjectSettings, ISupportDirtyEvents, ISupportErrorQueries
    {
        //=========================================================================================
        // PRIVATE MEMBERS
        //=========================================================================================

        private IntegerSetting iNumBurnInIterations = new IntegerSetting(10000, 0, 1000000);
        /// <summary>
        /// Each numeric setting sits in a wrapper built from three constructor numbers. The
        /// properties below read it through the wrapper's implicit conversion to int or double and
        /// expose its Defaults, and QueryErrors checks its IsValid.
        /// </summary>
        private IntegerSetting iNumSavedDraws = new IntegerSetting(1000, 1, 1000000);
        /// <summary>
        /// Boolean settings expose a single Default value rather than SettingDefaults, and
        /// QueryErrors does not check them.
        /// </summary>
        private BooleanSetting bSaveRandomDraws = new BooleanSetting(false);
        private IntegerSetting iSkipDraw = new IntegerSetting(10, 1, 1000);
        private IntegerSetting iSkipGraph = new IntegerSetting(10, 1, 1000);
        private IntegerSetting iSkipLog = new IntegerSetting(100, 1, 100000);
        private BooleanSetting bIncludeConstant = new BooleanSetting(true);
        private DoubleSetting dTargetAcceptance = new DoubleSetting(0.3, 0.01, 0.99);
        private IntegerSetting iRandomSeed = new IntegerSetting(1, 0, 10000);
        /// <summary>
        /// Created with the object, so it is non-null unless the XmlAlphaMatrix setter assigns
        /// null. The DirtyChanged accessors and QueryErrors use it without a null check.
        /// </summary>
        private AlphaMatrixInfo.AlphaMatrixInfo oAlphaMatrix = new AlphaMatrixInfo.AlphaMatrixInfo();

        private IntegerSetting iPriorDegreesOfFreedom = new IntegerSetting(5, 2, 100000);
        private DoubleSetting dPriorVariance = new DoubleSetting(1.0, 0.1, 100.0);
        /// <summary>
        /// Besides its own data, this matrix holds the UsePriorCovarianceMatrix flag in its Enabled
        /// property.
        /// </summary>
        private PriorCovarianceMatrixInfo.PriorCovarianceMatrixInfo oPriorCovarianceMatrix = new PriorCovarianceMatrixInfo.PriorCovarianceMatrixInfo();

        /// <summary>
        /// Set and cleared only by SetDirty and ClearDirty; edits inside either matrix do not
        /// change it.
        /// </summary>
        private bool bIsDirty = false;

        /// <summary>
        /// Holds only the handlers added through DirtyChanged; SetDirty and ClearDirty invoke it
        /// with this object as the sender.
        /// </summary>
        private event DirtyEventHandler eventDirtyChanged;

        //=========================================================================================
        // XML SERIALIZATION PROPERTIES
        //=========================================================================================

        [XmlElement("AlphaMatrix")]
        public AlphaMatrixInfo.AlphaMatrixInfo XmlAlphaMatrix
        {
            get { return oAlphaMatrix; }
            // Replacing the instance does not move handlers already added through DirtyChanged;
            // they stay on the previous matrix, so subscribe after this has been assigned.
            set { oAlphaMatrix = value; }
        }
        [XmlElement("PriorCovarianceMatrix")]
        public PriorCovarianceMatrixInfo.PriorCovarianceMatrixInfo XmlPriorCovarianceMatrix
        {
            get { return oPriorCovarianceMatrix; }
            // The same rule applies as for XmlAlphaMatrix: handlers subscribed earlier stay on the
            // replaced instance, and the replacement's Enabled value becomes
            // UsePriorCovarianceMatrix.
            set { oPriorCovarianceMatrix = value; }
        }

        //=========================================================================================
        // IHBProjectSettings PROPERTIES
        //=========================================================================================

        #region IHBProjectSettings Properties

        public int BurnInIterations
        {
            get
            {
                // Returns the wrapper itself, which the implicit conversion turns into its int
                // value.
                return iNumBurnInIterations;
            }
            set
            {
                // The comparison also goes through that conversion, so assigning the current value
                // changes nothing and raises no DirtyChanged. This setter does no range check of
                // its own; range handling is left to the wrapper and to QueryErrors.
                if (iNumBurnInIterations != value)
                {
                    iNumBurnInIterations.Value = value;
                    // Called after the store so that handlers reading the property see the new
                    // value.
                    SetDirty();
                }
            }
        }
        public SettingDefaults<int> BurnInIterationsDefaults
        {
            get { return iNumBurnInIterations.Defaults; }
        }

        /// <summary>
        /// Follows the same pattern as BurnInIterations; the property name must match
        /// IHBProjectSettings.SavedDrawDount.
        /// </summary>
        public int SavedDrawDount
        {
            get
            {
                return iNumSavedDraws;
            }
            set
            {
                if (iNumSavedDraws != value)
                {
                    iNumSavedDraws.Value = value;
                    SetDirty();
                }
            }
        }
        public SettingDefaults<int> SavedDrawCountDefaults
        {
            get { return iNumSavedDraws.Defaults; }
        }

        public bool SaveRandomDraws
        {
            get
            {
                return bSaveRandomDraws;
            }
            set
            {
                if (bSaveRandomDraws != value)
                {
                    bSaveRandomDraws.Value = value;
                    SetDirty();
                }
            }
        }
        public bool SaveRandomDrawsDefault
        {
            get { return bSaveRandomDraws.Default; }
        }

        public int SkipDraws
        {
            get
            {
                return iSkipDraw;
            }
            set
            {
                if (iSkipDraw != value)
                {
                    iSkipDraw.Value = value;
                    SetDirty();
                }
            }
        }
        public SettingDefaults<int> SkipDrawsDefaults
        {
            get { return iSkipDraw.Defaults; }
        }

        public int SkipGraph
        {
            get
            {
                return iSkipGraph;
            }
            set
            {
                if (iSkipGraph != value)
                {
                    iSkipGraph.Value = value;
                    SetDirty();
                }
            }
        }
        public SettingDefaults<int> SkipGraphDefaults
        {
            get { return iSkipGraph.Defaults; }
        }

        public int SkipLog
        {
            get
            {
                return iSkipLog;
            }
            set
            {
                if (iSkipLog != value)
                {
                    iSkipLog.Value = value;
                    SetDirty();
                }
            }
        }
        public SettingDefaults<int> SkipLogDefaults
        {
            get { return iSkipLog.Defaults; }
        }

        public bool IncludeConstant
        {
            get
            {
                return bIncludeConstant;
            }
            set
            {
                if (bIncludeConstant != value)
                {
                    bIncludeConstant.Value = value;
                    SetDirty();
                }
            }
        }
        public bool IncludeConstantDefault
        {
            get { return bIncludeConstant.Default; }
        }

        public double TargetAcceptance
        {
            get
            {
                return dTargetAcceptance;
            }
            set
            {
                // The values are compared as doubles with !=, so only an exactly equal value skips
                // SetDirty.
                if (dTargetAcceptance != value)
                {
                    dTargetAcceptance.Value = value;
                    SetDirty();
                }
            }
        }
        public SettingDefaults<double> TargetAcceptanceDefaults
        {
            get { return dTargetAcceptance.Defaults; }
        }

        public int RandomSeed
        {
            get
            {
                return iRandomSeed;
            }
            set
            {
                if (iRandomSeed != value)
                {
                    iRandomSeed.Value = value;
                    SetDirty();
                }
            }
        }
        public SettingDefaults<int> RandomSeedDefaults
        {
            get { return iRandomSeed.Defaults; }
        }

        /// <summary>
        /// Returns the same instance as XmlAlphaMatrix, typed as its interface; edits made through
        /// it do not set this object's IsDirty.
        /// </summary>
        public IAlphaMatrixInfo AlphaMatrixInfo
        {
            get { return oAlphaMatrix; }
        }

        public int PriorDegreesOfFreedom
        {
            get
            {
                return iPriorDegreesOfFreedom;
            }
            set
            {
                if (iPriorDegreesOfFreedom != value)
                {
                    iPriorDegreesOfFreedom.Value = value;
                    SetDirty();
                }
            }
        }
        public SettingDefaults<int> PriorDegreesOfFreedomDefaults
        {
            get { return iPriorDegreesOfFreedom.Defaults; }
        }

        public double PriorVariance
        {
            get
            {
                return dPriorVariance;
            }
            set
            {
                if (dPriorVariance != value)
                {
                    dPriorVariance.Value = value;
                    SetDirty();
                }
            }
        }
        public SettingDefaults<double> PriorVarianceDefaults
        {
            get { return dPriorVariance.Defaults; }
        }

        public IPriorCovarianceMatrixInfo PriorCovarianceMatrixInfo
        {
            get { return oPriorCovarianceMatrix; }
        }

        public bool UsePriorCovarianceMatrix
        {
            get
            {
                // Stored on the prior covariance matrix rather than in a wrapper, so it has no
                // IsValid check in QueryErrors.
                return oPriorCovarianceMatrix.Enabled;
            }
            set
            {
                if (value != oPriorCovarianceMatrix.Enabled)
                {
                    oPriorCovarianceMatrix.Enabled = value;
                    SetDirty();
                }
            }
        }
        public bool UsePriorCovarianceMatrixDefault
        {
            // A constant that is not backed by any setting, unlike the other default members.
            get { return false; }
        }

        #endregion

        //=========================================================================================
        // ISupportDirtyEvents INTERFACE
        //=========================================================================================

        #region ISupportDirtyEvents Interface

        public event DirtyEventHandler DirtyChanged
        {
            add
            {
                // A subscriber is attached to this object, the alpha matrix and the prior covariance
                // matrix, so it also hears about edits made inside the matrices. The remove accessor
                // must mirror this, or a handler stays attached to a matrix.
                eventDirtyChanged += value;
                ((ISupportDirtyEvents)oAlphaMatrix).DirtyChanged += value;
                ((ISupportDirtyEvents)oPriorCovarianceMatrix).DirtyChanged += value;
            }
            remove
            {
                eventDirtyChanged -= value;
                ((ISupportDirtyEvents)oAlphaMatrix).DirtyChanged -= value;
                ((ISupportDirtyEvents)oPriorCovarianceMatrix).DirtyChanged -= value;
            }
        }

        [XmlIgnore]
        public bool IsDirty
        {
            // Reports only this object's flag: true after any changing setter or SetDirty, false
            // after ClearDirty or construction.
            get { return bIsDirty; }
        }
        public void SetDirty()
        {
            bIsDirty = true;
            // Raises the event on every call, even when the object is already dirty; here the
            // conditional always yields Dirty because the flag was just set.
            eventDirtyChanged?.Invoke(this, bIsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }
        public void ClearDirty()
        {
            bIsDirty = false;
            // Likewise raises on every call, here with NotDirty; the matrices' own dirty state is
            // not cleared.
            eventDirtyChanged?.Invoke(this, bIsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        #endregion

        //=========================================================================================
        // ISupportErrorQueries INTERFACE
        //=========================================================================================

        #region ISupportErrorQueries Interface

        public IEnumerable<ErrorQueryResult> QueryErrors( IDictionary<string, object> dependencies )
        {
            // Requires a non-null dictionary with a "Model" entry: a missing key throws, and a
            // non-string value fails the cast. For a model named M1, a failed check gives "Model
            // 'M1': The 'Prior variance' is invalid."
            string strModelName = (string)dependencies["Model"];
            var qerList = new ErrorQueryResultList();

            // Only the nine numeric wrappers are checked; IncludeConstant and SaveRandomDraws are
            // not.
            if (!iNumBurnInIterations.IsValid) qerList.Add(ErrorQueryResultType.Error, "Model '" + strModelName + "': The 'Number of iterations before using results' is invalid.");
            if (!iNumSavedDraws.IsValid) qerList.Add(ErrorQueryResultType.Error, "Model '" + strModelName + "': The 'Number of draws to be used for each respondent' is invalid.");
            if (!iSkipDraw.IsValid) qerList.Add(ErrorQueryResultType.Error, "Model '" + strModelName + "': The 'Skip factor for saving random draws' is invalid.");
            if (!iSkipGraph.IsValid) qerList.Add(ErrorQueryResultType.Error, "Model '" + strModelName + "': The 'Skip factor for displaying in graph' is invalid.");
            if (!iSkipLog.IsValid) qerList.Add(ErrorQueryResultType.Error, "Model '" + strModelName + "': The 'Skip factor for printing in log file' is invalid.");
            if (!iPriorDegreesOfFreedom.IsValid) qerList.Add(ErrorQueryResultType.Error, "Model '" + strModelName + "': The 'Prior degrees of freedom' is invalid.");
            if (!dPriorVariance.IsValid) qerList.Add(ErrorQueryResultType.Error, "Model '" + strModelName + "': The 'Prior variance' is invalid.");
            if (!dTargetAcceptance.IsValid) qerList.Add(ErrorQueryResultType.Error, "Model '" + strModelName + "': The 'Target acceptance' is invalid.");
            if (!iRandomSeed.IsValid) qerList.Add(ErrorQueryResultType.Error, "Model '" + strModelName + "': The 'Starting seed' is invalid.");

            // The alpha matrix is queried with null dependencies, and each of its messages is
            // re-added with type Error and the model prefix.
            foreach (var er in ((ISupportErrorQueries)oAlphaMatrix).QueryErrors( null ))
            {
                qerList.Add(ErrorQueryResultType.Error, "Model '" + strModelName + "': " + er.Message);
            }

            return qerList;
        }

        #endregion
    }
}
