/*
 * Holds one regression model for a single dependent variable: an ordered list of predictor rows
 * (each a variable index and a coding method), a constraint set and run settings. Every edit
 * method changes the list, calls SetDirty and raises ModelChanged, then returns the model's dirty
 * flag. Dirty changes in the constraints and settings objects feed into SetDirty through handlers
 * wired in the constructor and in the property setters. The same state is written to XML, rendered
 * as an HTML summary by HtmlReport, and checked by QueryErrors. VariableTypeChanged keeps the
 * predictor rows in line when a variable's type changes.
 */
using BRASATEC.Analysis.Build.HbReg;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.HbReg.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.Data.XmlSerializers.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Desktop.Data.HbReg.Project
{
    public class Model : IModel, Core.IConstraintDataProvider, IBuildModelInfoProvider, ISupportDirtyEvents, ISupportErrorQueries
    {
        /// <summary>
        /// Predictor rows in user order. A row whose IndependentVariable is -1 is a placeholder
        /// with no variable chosen yet.
        /// </summary>
        private List<VariableSpec> lstVariables = new List<VariableSpec>();
        private ConstraintInfo oConstraintList = new ConstraintInfo();
        private Project.HBProjectSettings oSettings = new Project.HBProjectSettings();

        public Model()
        {
            // Only transitions to dirty are passed on, so clearing the child objects never clears
            // this model.
            oConstraintList.DirtyChanged += new DirtyEventHandler(delegate(object sender, DirtyEventArgs e) { if (e.IsDirty) SetDirty(); });
            oSettings.DirtyChanged += new DirtyEventHandler(delegate(object sender, DirtyEventArgs e) { if (e.IsDirty) SetDirty(); });
        }

        /// <summary>
        /// Index of the dependent variable, which ModelManager also uses as this model's dictionary
        /// key.
        /// </summary>
        public int DependentVariable { get; set; }
        public bool IncludeConstant
        {
            get { return oSettings.IncludeConstant; }
        }

        //User can specify the order of these variables, but it's persisted in the order they are listed
        [XmlElement("VariableSpec")]
        public VariableSpec[] XmlVariableSpecs
        {
            // Placeholder rows (-1) are left out, so they never reach the XML and disappear after
            // a save and reload. The rows that are kept stay in list order.
            get { return lstVariables.Where(v => v.IndependentVariable != -1).ToArray(); }
            set
            {
                // Clearing first means a null value from the serializer leaves an empty list
                // rather than the old rows.
                lstVariables.Clear();
                if (value != null)
                    lstVariables.AddRange(value);
            }
        }

        [XmlElement("Constraints")]
        public ConstraintInfo XmlConstraints
        {
            get { return oConstraintList; }
            set
            {
                // A null value is replaced with an empty ConstraintInfo, so oConstraintList is
                // never null after this setter.
                if (value != null) oConstraintList = value;
                else oConstraintList = new ConstraintInfo();
                //Need to hook up this event since we've lost it when we made a new instance
                oConstraintList.DirtyChanged += new DirtyEventHandler(delegate(object sender, DirtyEventArgs e) { if (e.IsDirty) SetDirty(); });
            }
        }

        public int VariableSpecCount
        {
            get { return lstVariables.Count; }
        }

        public HBProjectSettings Settings
        {
            get { return oSettings; }
            set
            {
                // Whatever instance arrives here, for example from deserialization, gets the same
                // dirty forwarding as the one built in the constructor.
                oSettings = value;
                oSettings.DirtyChanged += new DirtyEventHandler(delegate(object sender, DirtyEventArgs e) { if (e.IsDirty) SetDirty(); });
            }
        }


        public bool AddVariableSpec(int iNumToAdd)
        {
            // Each placeholder gets its own SetDirty and ModelChanged, so adding 3 raises 3
            // events. A count of zero or less adds nothing and only returns the current flag.
            for (int a = 0; a < iNumToAdd; a++)
            {
                lstVariables.Add(new VariableSpec(-1, BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Standard));
                SetDirty();
                if (eventModelChanged != null)
                    eventModelChanged(this, EventArgs.Empty);
            }
            // This is the model-wide flag, so it stays true after any earlier change until
            // ClearDirty runs. It does not report whether this call changed anything.
            return IsDirty;
        }

        public bool AddVariableSpec(int iIndependentVariable, AttributeCodingMethod enumCoding)
        {
            lstVariables.Add(new VariableSpec(iIndependentVariable, enumCoding));
            SetDirty();
            if (eventModelChanged != null)
                eventModelChanged(this, EventArgs.Empty);
            return IsDirty;
        }

        public bool RemoveVariableSpec(int idx)
        {
            // The same bounds check guards every index-based accessor. It throws ArgumentException
            // rather than letting List throw its own exception.
            if (idx < 0 || idx >= lstVariables.Count)
                throw new ArgumentException();

            lstVariables.RemoveAt(idx);
            SetDirty();
            if (eventModelChanged != null)
                eventModelChanged(this, EventArgs.Empty);
            return IsDirty;
        }

        public bool RemoveEmptyVariableSpecs()
        {
            // Events are raised even when no placeholder rows were present.
            lstVariables.RemoveAll(v => v.IndependentVariable == -1);
            SetDirty();
            if (eventModelChanged != null)
                eventModelChanged(this, EventArgs.Empty);
            return IsDirty;
        }

        public bool SwapVariableSpec(int a, int b)
        {
            if (a < 0 || a >= lstVariables.Count)
                throw new ArgumentException();
            if (b < 0 || b >= lstVariables.Count)
                throw new ArgumentException();

            // Swapping the list entries moves whole rows, IDs included, so later lookups by ID
            // still find the same row.
            var tmp = lstVariables[a];
            lstVariables[a] = lstVariables[b];
            lstVariables[b] = tmp;
            SetDirty();
            if (eventModelChanged != null)
                eventModelChanged(this, EventArgs.Empty);
            return IsDirty;
        }

        /// <summary>
        /// Reads both fields of one row through ref parameters, which the caller must initialise
        /// before the call.
        /// </summary>
        public void GetVariableSpec(int idx, ref int iIndependentVariable, ref AttributeCodingMethod enumCoding)
        {
            if (idx < 0 || idx >= lstVariables.Count)
                throw new ArgumentException();

            iIndependentVariable = lstVariables[idx].IndependentVariable;
            enumCoding = lstVariables[idx].Coding;
        }

        public int GetVariableSpecVariable(int idx)
        {
            if (idx < 0 || idx >= lstVariables.Count)
                throw new ArgumentException();

            return lstVariables[idx].IndependentVariable;
        }

        public AttributeCodingMethod GetVariableSpecCoding(int idx)
        {
            if (idx < 0 || idx >= lstVariables.Count)
                throw new ArgumentException();

            return lstVariables[idx].Coding;
        }

        /// <summary>
        /// Each field is compared and written on its own, so changing both raises two ModelChanged
        /// events and setting the same values raises none.
        /// </summary>
        public bool SetVariableSpec(int idx, int iIndependentVariable, AttributeCodingMethod enumCoding)
        {
            if (idx < 0 || idx >= lstVariables.Count)
                throw new ArgumentException();

            if (iIndependentVariable != lstVariables[idx].IndependentVariable)
            {
                lstVariables[idx].IndependentVariable = iIndependentVariable;
                SetDirty();
                if (eventModelChanged != null)
                    eventModelChanged(this, EventArgs.Empty);
            }

            if (enumCoding != lstVariables[idx].Coding)
            {
                lstVariables[idx].Coding = enumCoding;
                SetDirty();
                if (eventModelChanged != null)
                    eventModelChanged(this, EventArgs.Empty);
            }

            return IsDirty;
        }

        public bool SetVariableSpecVariable(int idx, int iIndependentVariable)
        {
            if (idx < 0 || idx >= lstVariables.Count)
                throw new ArgumentException();

            if (iIndependentVariable != lstVariables[idx].IndependentVariable)
            {
                lstVariables[idx].IndependentVariable = iIndependentVariable;
                SetDirty();
                if (eventModelChanged != null)
                    eventModelChanged(this, EventArgs.Empty);
            }

            return IsDirty;
        }

        public bool SetVariableSpecCoding(int idx, AttributeCodingMethod enumCoding)
        {
            if (idx < 0 || idx >= lstVariables.Count)
                throw new ArgumentException();

            if (enumCoding != lstVariables[idx].Coding)
            {
                lstVariables[idx].Coding = enumCoding;
                SetDirty();
                if (eventModelChanged != null)
                    eventModelChanged(this, EventArgs.Empty);
            }

            return IsDirty;
        }

        /// <summary>
        /// Exposes the same constraint object through its interface type. HtmlReport casts it back
        /// to the concrete type to list the constraints.
        /// </summary>
        public BRASATEC.Desktop.Data.HbReg.Core.IConstraintInfo ConstraintInfo
        {
            get { return oConstraintList; }
        }

        [XmlIgnore]
        IHBProjectSettings IModel.Settings
        {
            get { return oSettings; }
        }

        string IModel.SerializeModel()
        {
            // Writes only the serializable public state: DependentVariable, the non-placeholder
            // rows, the constraints and the settings.
            return XmlSerializer<Model>.WriteToString(this);
        }

        #region IConstraintDataProvider implementation

        /// <summary>
        /// Backing delegate for ModelChanged. The edit methods invoke it directly after checking it
        /// for null.
        /// </summary>
        private event EventHandler eventModelChanged;
        public event EventHandler ModelChanged
        {
            add
            {
                // A handler that is already in the invocation list is not added again, so
                // subscribing the same delegate twice still runs it once per change.
                if (eventModelChanged == null || !eventModelChanged.GetInvocationList().Contains(value))
                    eventModelChanged += value;
            }
            remove { eventModelChanged -= value; }
        }

        /// <summary>
        /// Rows are matched by their generated ID string. If several rows share an ID, the first
        /// one in list order is used. If none match, a plain Exception is thrown.
        /// </summary>
        public void GetVariableSpec(string id, ref int iIndependentVariable, ref AttributeCodingMethod enumCoding)
        {
            var vars = lstVariables.Where(s => s.ID == id);
            if (vars.Count() == 0)
                throw new Exception("Could not find variable specification.");

            var var = vars.First();
            iIndependentVariable = var.IndependentVariable;
            enumCoding = var.Coding;
        }

        public string GetVariableSpecID(int idx)
        {
            if (idx < 0 || idx >= lstVariables.Count)
                throw new ArgumentException();

            return lstVariables[idx].ID;
        }

        public AttributeCodingMethod GetVariableSpecCoding(string id)
        {
            var vars = lstVariables.Where(s => s.ID == id);
            if (vars.Count() == 0)
                throw new Exception("Could not find variable specification.");

            // Projects the codings and takes the first, which matches the row returned by the
            // ID-based GetVariableSpec.
            return vars.Select(s => s.Coding).First();
        }

        public bool ContainsVariableSpec(string id)
        {
            return lstVariables.Where(s => s.ID == id).Count() > 0;
        }

        #endregion

        public bool IsConstantAvailable
        {
            get { return IncludeConstant; }
        }

        #region ISupportDirtyEvents implementation

        public event BRASATEC.Desktop.Application.Abstractions.DirtyEventHandler DirtyChanged;

        [XmlIgnore]
        public bool IsDirty
        {
            get { return bIsDirty; }
        }

        private bool bIsDirty = false;

        public void SetDirty()
        {
            // OR-ing with true always leaves the flag set. Dirty is announced on every call, not
            // only when the flag changes.
            bIsDirty |= true;
            if (DirtyChanged != null)
                DirtyChanged(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        public void ClearDirty()
        {
            // Listeners in this file forward only IsDirty == true, so a clear here is not passed
            // up to an owner.
            bIsDirty = false;
            if (DirtyChanged != null)
                DirtyChanged(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        #endregion

        /// <summary>
        /// Keeps specs consistent with a variable's new type. Dependent variables cannot be
        /// predictors, so their rows are removed. Continuous variables cannot be effects-coded, so
        /// they fall back to Standard. Categorical variables are forced to Effects.
        /// </summary>
        public void VariableTypeChanged(int iVariable, HbRegVariableType enumType)
        {
            // Collects whether any row changed so that one final SetDirty and ModelChanged can be
            // raised after the loop.
            bool bModelChanged = false;

            switch (enumType)
            {
                case HbRegVariableType.Dependent:
                    // Runs backwards so that removing row a does not shift rows that are still to
                    // be visited. RemoveVariableSpec also raises its own events for each removal.
                    for (int a = lstVariables.Count - 1; a >= 0; a--)
                    {
                        if (lstVariables[a].IndependentVariable == iVariable)
                        {
                            RemoveVariableSpec(a);
                            bModelChanged = true;
                        }
                    }
                    break;
                case HbRegVariableType.IndependentContinuous:
                    for (int a = 0; a < lstVariables.Count; a++)
                    {
                        if (lstVariables[a].IndependentVariable == iVariable)
                        {
                            if (lstVariables[a].Coding == AttributeCodingMethod.Effects)
                            {
                                // Only rows currently coded Effects are touched. Other codings
                                // such as Excluded are left as they are.
                                lstVariables[a].Coding = AttributeCodingMethod.Standard;
                                bModelChanged = true;
                            }
                        }
                    }
                    break;
                case HbRegVariableType.Independent:
                    for (int a = 0; a < lstVariables.Count; a++)
                    {
                        if (lstVariables[a].IndependentVariable == iVariable)
                        {
                            if (lstVariables[a].Coding != AttributeCodingMethod.Effects)
                            {
                                // Every row for this variable ends up Effects, including rows that
                                // were Excluded.
                                lstVariables[a].Coding = AttributeCodingMethod.Effects;
                                bModelChanged = true;
                            }
                        }
                    }
                    break;
            }

            if (bModelChanged)
            {
                SetDirty();
                if (eventModelChanged != null)
                    eventModelChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Builds the HTML in a fixed order: archive title and creation time, dependent variable,
        /// predictor table, constraints when enabled, then the iteration, prior and alpha-matrix
        /// settings. The html, head and body wrapper is added only when bIncludeHeader is true, so
        /// the fragment can be embedded in a larger page.
        /// </summary>
        public string HtmlReport(bool bIncludeHeader, string strProject, string strArchive, string strGenerator, DateTime dtCreated, IVariableInfo varinfo)
        {
            StringBuilder sb = new StringBuilder();

            if (bIncludeHeader)
            {
                sb.AppendLine("<html>");
                sb.AppendLine("<head>");
                sb.AppendLine("<style type=\"text/css\">");
                sb.AppendLine("   body {font-family:arial; font-size:10pt;}");
                sb.AppendLine("   h1 {font-size:14pt; margin-bottom:3px;}");
                sb.AppendLine("   p.subtitle {margin-left:10px; margin-top:0px;}");
                sb.AppendLine("   table {margin-left:10px; margin-top:0px;border-collapse: collapse;}");
                sb.AppendLine("   th,td {font-size:10pt;vertical-align:text-top;padding:3px;}");
                sb.AppendLine("   table,th,td {border: 1px solid black;}");
                sb.AppendLine("</style>");
                sb.AppendLine("</head>");
                sb.AppendLine("<body>");
            }

            sb.AppendLine("<h1>{0}</h1>", strArchive);
            // The "f" format gives the full date with short time in the current culture.
            sb.AppendLine("<p class=\"subtitle\">Created {0}</p>", dtCreated.ToString("f"));

            //Dependent
            sb.AppendLine("<h1>Dependent Variable: {0}</h1>", varinfo.GetVariableLabel(DependentVariable));
            string[] astrCategories = varinfo.GetVariableCategoryLabels(DependentVariable).ToArray();

            //Independents
            sb.AppendLine("<h1>Independent Variables</h1>");
            sb.AppendLine("<table><tr><th>Independent Variable</th><th>Coding</th></tr>");
            // The constant is not stored as a row. It appears as the first table row only when the
            // settings include it.
            if (IncludeConstant)
                sb.AppendLine("<tr><td>Constant</td><td>N/A</td></tr>");
            foreach (VariableSpec spec in lstVariables)
            {
                string strCoding = "Dummy-coded";
                // A coding equal to the enum's default value is shown as "Dummy-coded". Any other
                // coding uses its description text.
                if (spec.Coding != default(AttributeCodingMethod))
                    strCoding = spec.Coding.ToDescription();

                sb.Append("<tr>");
                // Placeholder rows are listed too, with whatever label varinfo returns for -1.
                sb.AppendFormat("<td>{0}</td>", varinfo.GetVariableLabel(spec.IndependentVariable));
                sb.AppendFormat("<td>{0}</td>", strCoding);
                sb.AppendLine("</tr>");

            }
            sb.AppendLine("</table>");

            //Settings
            sb.AppendLine("<h1>General Settings</h1>");
            if (ConstraintInfo.Enabled)
            {
                sb.AppendLine("<h1>Constraints</h1>");
                sb.AppendLine("<p class=\"subtitle\">");
                foreach (Core.Constraint constr in ((Core.ConstraintInfo)oConstraintList).Constraints)
                    sb.AppendLine("{0}<br>", constr.ToString(varinfo, this));
                sb.AppendLine("</p>");
            }

            sb.AppendLine("<p class=\"subtitle\">");
            sb.AppendLine("Number of iterations before using results: {0}<br>", Settings.BurnInIterations);
            sb.AppendLine("Number of draws to be used for each respondent: {0}<br>", Settings.SavedDrawDount);
            sb.AppendLine("Skip factor for saving random draws: {0}<br>", Settings.SkipDraws);
            sb.AppendLine("Skip factor for printing in log file: {0}<br>", Settings.SkipLog);
            sb.AppendLine("</p>");

            sb.AppendLine("<p class=\"subtitle\">");
            sb.AppendLine("Prior degrees of freedom: {0}<br>", Settings.PriorDegreesOfFreedom);
            sb.AppendLine("Prior variance: {0}<br>", Settings.PriorVariance.ToFriendlyString());
            sb.AppendLine("Target acceptance: {0}<br>", Settings.TargetAcceptance.ToFriendlyString());
            sb.AppendLine("Starting seed (0 = use random): {0}<br>", Settings.RandomSeed);
            sb.AppendLine("</p>");

            sb.AppendLine("<p class=\"subtitle\">");
            // The listed covariates are only the ones marked Include. The other alpha matrix types
            // all print the no-covariates line.
            if (Settings.AlphaMatrixInfo.Type == AlphaMatrixInfo.AlphaMatrixType.DefineByCovariableSets)
            {
                sb.AppendLine("Using alpha matrix with the following covariates:<br>");
                foreach (var covariate in Settings.AlphaMatrixInfo.CovariateInfo)
                {
                    if (covariate.Include)
                        sb.AppendLine("&nbsp;&nbsp;{0} [{1}]<br>", covariate.Label, covariate.Type);
                }

            }
            else
            {
                sb.AppendLine("Using alpha matrix with no covariates");
            }
            sb.AppendLine("</p>");

            if (bIncludeHeader)
            {
                sb.AppendLine("</body>");
                sb.AppendLine("</html>");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns the errors for this model's rows and settings. An empty model yields an empty
        /// list, and varinfo is only read from dependencies when at least one row exists.
        /// </summary>
        public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> dependencies)
        {
            //IMPORTANT: This function expects the caller to verify that the dependent and independent variables
            //are enough to proceed.  This function will simply bypass queries that require that information and
            //assume that the caller knows that in those cases, it's safe and that it has been verified before the
            //caller made the call to this function (see ModelManager.IsModelValid(...)).

            ErrorQueryResultList lst = new ErrorQueryResultList();

            if (VariableSpecCount > 0)
            {
                IVariableInfo varinfo = (IVariableInfo)dependencies["VariableInfo"];

                bool bHasAtLeastOneVarChosen = false;
                // The loop stops at the first row with a real variable. For example, rows [-1, 4]
                // stop at index 1 with the flag true.
                for (int i = 0; i < VariableSpecCount && !bHasAtLeastOneVarChosen; i++)
                    bHasAtLeastOneVarChosen |= GetVariableSpecVariable(i) != -1;
                if (!bHasAtLeastOneVarChosen)
                {
                    // A model made of one placeholder row is not reported here;
                    // ModelManager.QueryErrors reports it instead. Two placeholder rows, or any
                    // other all -1 list longer than one, do produce this error.
                    if (VariableSpecCount != 1 || GetVariableSpecVariable(0) != -1)
                        lst.Add(ErrorQueryResultType.Error, "The model for '" + varinfo.GetVariableLabel(DependentVariable) + "' does not have an independent variable chosen.");
                }

                bool bAllExcluded = true;
                // AND-ing stops at the first non-excluded coding. For example, [Excluded,
                // Standard] ends with bAllExcluded false after index 1.
                for (int i = 0; i < VariableSpecCount && bAllExcluded; i++)
                    bAllExcluded &= GetVariableSpecCoding(i) == AttributeCodingMethod.Excluded;
                if (bAllExcluded)
                    lst.Add(ErrorQueryResultType.Error, "The model for '" + varinfo.GetVariableLabel(DependentVariable) + "' has all independent variables set to excluded.");

                // The settings check gets the dependent variable's label under the key "Model",
                // and its results are merged into this list.
                lst.AddRange(oSettings.QueryErrors(new Dictionary<string, object>() { { "Model", varinfo.GetVariableLabel(DependentVariable) } }));

                if (oSettings.UsePriorCovarianceMatrix)
                {
                    // The required matrix size is the number of labels
                    // Build.CreateVariableLabelList returns for this model. A null matrix is
                    // reported as having 0 rows.
                    int iBetaCount = Build.CreateVariableLabelList(varinfo, this).Count();
                    double[,] adPriorCovMatrix = oSettings.PriorCovarianceMatrixInfo.GetPriorCovarianceMatrix();
                    if (adPriorCovMatrix == null || adPriorCovMatrix.RowCount() != iBetaCount)
                        lst.Add(ErrorQueryResultType.Error, string.Format("The prior covariance matrix requires {0} rows and columns, but currently has {1}.", iBetaCount, adPriorCovMatrix == null ? 0 : adPriorCovMatrix.RowCount()));
                }

                // In this mode both the custom mean vector and the variance matrix must match that
                // label count. Each mismatch adds its own error.
                if (oSettings.AlphaMatrixInfo.Type == AlphaMatrixInfo.AlphaMatrixType.ProvidePriorMeansAndVariances)
                {
                    int iBetaCount = Build.CreateVariableLabelList(varinfo, this).Count();
                    double[] adVector = oSettings.AlphaMatrixInfo.CustomPriorAlphaMeans;
                    if (adVector == null || adVector.Length != iBetaCount)
                        lst.Add(ErrorQueryResultType.Error, string.Format("The prior alpha means vector requires have {0} values, but currently has {1}.", iBetaCount, adVector == null ? 0 : adVector.Length));
                    double[,] adMatrix = oSettings.AlphaMatrixInfo.CustomPriorAlphaVariances;
                    if (adMatrix == null || adMatrix.RowCount() != iBetaCount)
                        lst.Add(ErrorQueryResultType.Error, string.Format("The prior alpha variances matrix requires {0} rows and columns, but currently has {1}.", iBetaCount, adMatrix == null ? 0 : adMatrix.RowCount()));
                }

            }

            return lst;
        }

        /// <summary>
        /// One predictor row. ID is a new GUID string for each row and has a public setter, so it
        /// survives the XML round trip; rows are found by this ID.
        /// </summary>
        public class VariableSpec : IEqualityComparer<VariableSpec>
        {
            public string ID { get; set; }
            public int IndependentVariable { get; set; }
            public AttributeCodingMethod Coding { get; set; }

            /// <summary>
            /// Parameterless constructor for the XML serializer. It starts as a placeholder row
            /// with Standard coding.
            /// </summary>
            public VariableSpec()
            {
                ID = Guid.NewGuid().ToString();
                IndependentVariable = -1;
                Coding = AttributeCodingMethod.Standard;
            }

            public VariableSpec(int var, AttributeCodingMethod coding)
            {
                ID = Guid.NewGuid().ToString();
                IndependentVariable = var;
                Coding = coding;
            }

            #region IEqualityComparer<VariableSpec> implementation

            /// <summary>
            /// Two rows count as equal only when ID, variable and coding all match. The ID
            /// comparison is an ordinal-culture string comparison through string.Compare.
            /// </summary>
            public bool Equals(VariableSpec x, VariableSpec y)
            {
                if (string.Compare(x.ID, y.ID) != 0) return false;
                if (x.IndependentVariable != y.IndependentVariable) return false;
                if (x.Coding != y.Coding) return false;
                return true;
            }

            public int GetHashCode(VariableSpec obj)
            {
                return obj.GetHashCode();
            }

            #endregion
        }
    }
}
