using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BRASATEC.Analysis.Cbc.Constraints;
using Interop.Legacy.CoUtilGraph;
using Prism.Events;
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.RespondentFilters.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.Data.Cbc.Hb.Project;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Shared.OperationResult;

namespace BRASATEC.Desktop.WinForms.CbcHb.App
{
    /// <summary>
    /// A class that is used by the Sample Console application to
    /// demonstrate how to build a project and run it through the
    /// estimator from the command line.
    /// </summary>
    /// <remarks>
    /// When you build a project programmatically, certain methods will
    /// trigger others that will set some reasonable defaults for you.
    /// For instance, adding information to the attribute model sets the
    /// project to build the interaction model, the prior covariance
    /// matrix, and the alpha matrix.  Setting alpha means to three or
    /// more causes the alpha variances to be marked as incorrect
    /// and to be rebuilt.
    /// </remarks>
    [ExcludeFromCodeCoverage]
    public class Automation
    {
        /// <summary>
        /// This field stays null until CreateProjectFromLegacyCho succeeds, and every instance
        /// method throws while it is null.
        /// </summary>
        private ICBCHBProject _project;

        /// <summary>
        /// The constructor is protected, so the static CreateProjectFromLegacyCho is the only way
        /// shown to get an instance that has a project attached.
        /// </summary>
        protected Automation() { }

        // Note: This code is not tested due to the excessive mocking of complex objects. Keep the code simple.
        /// <summary>
        /// Creates a project from a data file and conjointly related files in the same directory
        /// that has the same file name.
        /// </summary>
        /// <param name="strDataFile">The data file with the path name.</param>
        /// <param name="strResults">Error results, if any.</param>
        /// <returns>An Automation object.</returns>
        public static Automation CreateProjectFromLegacyCho(string strDataFile, ref string strResults)
        {
            // The result string is cleared first, so an empty value after the call means no
            // exception was caught.
            strResults = string.Empty;
            try
            {
                Automation automation = new Automation();
                AutomationHelper oHelper = new AutomationHelper();
                ApplicationSettings oSettings = new ApplicationSettings();
                // Settings must load before a project is built. A load failure is reported through
                // strResults like any other error.
                if (!oSettings.Load())
                    throw new Exception("There was an error reading the application settings.");

                if (!File.Exists(strDataFile))
                {
                    throw new Exception("The data file could not be located.");
                }

                List<string> lstFiles = new List<string>();

                // Companion files share the data file's base name and differ only in extension.
                // Required extensions are added before optional ones, and a missing file of either
                // kind is skipped without error here.
                foreach (
                    string strExt in
                        ImportFileInfo.RequiredExtensions)
                {
                    string strFile = Path.ChangeExtension(strDataFile, strExt);
                    if (System.IO.File.Exists(strFile))
                    {
                        lstFiles.Add(strFile);
                    }
                }

                foreach (
                    string strExt in
                        ImportFileInfo.OptionalExtensions)
                {
                    string strFile = Path.ChangeExtension(strDataFile, strExt);
                    if (System.IO.File.Exists(strFile))
                    {
                        lstFiles.Add(strFile);
                    }
                }

                // A private aggregator is created for each call, so events raised by this project
                // do not reach any other subscriber.
                IEventAggregator oEventAggregator = new EventAggregator();

                automation._project = CBCHBProject.CreateFromLegacyCho(strDataFile, lstFiles.ToArray(), false, oHelper, oHelper, oSettings, oEventAggregator);
                
                // Attributes are built from the data file right after creation so that later
                // setters indexing AttributeModel have entries to work on.
                automation._project.BuildAttributesFromDataFile();

                return automation;
            }
            catch (Exception oException)
            {
                // Only the message is returned and the stack trace is dropped. The caller sees
                // null and this text.
                strResults = oException.Message;
                return null;
            }
        }

        // Note: This code is not tested due to the excessive mocking of complex objects. Keep the code simple.
        /// <summary>
        /// Estimates an existing project file.
        /// </summary>
        /// <param name="projectFileName">Full filename of the project file.</param>
        /// <param name="graphFileName">Full filename of the graph to generate.  NULL or empty to skip.</param>
        /// <param name="imageFormat">The format in which to save the graph.</param>
        /// <param name="status">A callback that will receive status updates from the Estimator.</param>
        /// <returns>An operation result.</returns>
        public static OperationResult EstimateProject(string projectFileName, string graphFileName, ImageFormat imageFormat, AutomationStatusHandler status)
        {
            try
            {
                AutomationHelper helper = new AutomationHelper(status);

                ApplicationSettings settings = new ApplicationSettings();
                if (!settings.Load())
                    throw new Exception("There was an error reading the application settings.");

                // use the Event Aggregator to capture Prism events from our classes that use it
                IEventAggregator eventAggregator = new EventAggregator();

                // open the project and query for errors
                ISupportErrorQueries project = CBCHBProject.OpenProject(projectFileName, null, settings, eventAggregator);
                // Only entries of type Error stop the estimate. Entries of other types are
                // ignored.
                ErrorQueryResultList errors = new ErrorQueryResultList(project.QueryErrors());
                if (errors.Any(x => x.Type == ErrorQueryResultType.Error))
                {
                    IEnumerable<string> s = errors.Where(x => x.Type == ErrorQueryResultType.Error).Select(x => x.Message);
                    // The error messages are joined with "\n", so two errors come back as two
                    // lines in one result.
                    return new OperationResult(OperationResultStatus.Error, string.Join("\n", s));
                }

                // create the web utility graph, if necessary
                WebUtilityGraph webUtilityGraph = !string.IsNullOrEmpty(graphFileName) ? new WebUtilityGraph() : null;

                // create a new license manager
                ILicenseManager licenseManager = new LicenseManager(new BRASATEC.Desktop.Licensing.LicenseManager.Licensing(throwExceptions: true), eventAggregator);
                // The async license update is run on the thread pool and blocked on, so the
                // estimate never starts before licenses are updated. Because the Licensing object
                // is created with throwExceptions set to true, a failure surfaces in the catch
                // below.
                Task.Run(async () => await licenseManager.UpdateLicensesAsync()).GetAwaiter().GetResult();

                // estimate the project
                OperationResult result = CBCHBProject.EstimateProject(
                    projectFileName,
                    licenseManager: licenseManager,
                    applicationSettings: settings,
                    null,
                    helper,
                    webUtilityGraph,
                    IntPtr.Zero);

                // save the graph image, if necessary
                if (result.Status == OperationResultStatus.Success && !string.IsNullOrEmpty(graphFileName) && imageFormat != null)
                    webUtilityGraph.CreateGraph().Save(graphFileName, imageFormat);

                return result; // success
            }
            catch (Exception e)
            {
                // Unlike the other entry points, this message carries the stack trace.
                return new OperationResult(OperationResultStatus.Error, e.Message + "\n" + e.StackTrace);
            }
        }

        /// <summary>
        /// Opens an existing project file.
        /// </summary>
        /// <param name="strProject">Full filename of the project file.</param>
        /// <param name="strResults">Error results, if any.</param>
        /// <returns>The opened project, or null if it could not be opened.</returns>
        public static ICBCHBProject OpenProject(string strProject, ref string strResults)
        {
            strResults = string.Empty;
            try
            {
                ApplicationSettings oSettings = new ApplicationSettings();
                if (!oSettings.Load())
                    throw new Exception("There was an error reading the application settings.");

                IEventAggregator oEventAggregator = new EventAggregator();

                // A fresh settings object and aggregator are created for each open. This project
                // is not attached to any Automation instance.
                return CBCHBProject.OpenProject(strProject, null, oSettings, oEventAggregator);
            }
            catch (Exception oException)
            {
                strResults = oException.Message;

                return null;
            }
        }

        /// <summary>
        /// Queries the current project for validation errors.
        /// </summary>
        /// <returns>An empty string if successful; a String describing the
        /// error if an exception is thown OR the project contains errors.</returns>
        public string QueryErrors()
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }

            try
            {
                StringBuilder sb = new StringBuilder();

                // Every result is listed, warnings included, so a non-empty string does not by
                // itself mean the project has errors of type Error.
                foreach (ErrorQueryResult errorQueryResult in _project.QueryErrors())
                {
                    sb.AppendLine(errorQueryResult.Message);
                }
                
                return sb.ToString();
            }
            catch 
            {
                // Any exception is turned into this fixed text, and its details are lost.
                return "System Error: Could not query the project for errors.";
            }
        }

        /// <summary>
        /// Creates a copy of the given project and renames all its files 
        /// accordingly.  Does not make a copy of those files, and any embedded 
        /// file names will be full paths, so the paths inside a project file 
        /// will not change.
        /// </summary>
        /// <param name="strProject">Full path + name of the new project file.</param>
        /// <returns>True if the copy succeeded; otherwise false.</returns>
        public bool SaveAs(string strProject)
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }

            try
            {
                _project.SaveAs(strProject);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Specifies the path and filename for the demographic file.
        /// </summary>
        /// <param name="strDemoFile">Path and filename of the demographic file.</param>
        public void SetDemographicFile(string strDemoFile)
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }

            _project.DemographicData.DemographicsFile = strDemoFile;
            // Covariates are rebuilt immediately after the file is assigned, so SetCovariate
            // afterwards sees columns from the new file.
            _project.BuildCovariatesFromDemographicData();
        }

        /// <summary>
        /// Adds an interaction between two attributes.
        /// </summary>
        /// <param name="iAtt1">The 0-based index of one attribute to
        /// combine in an interaction.</param>
        /// <param name="iAtt2">The 0-based index of the other attribute to
        /// combine in an interaction.</param>
        public void AddInteraction(int iAtt1, int iAtt2)
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }

            _project.AttributeModel.Interactions.Add(new AttributeInteraction(iAtt1, iAtt2));
        }

        /// <summary>
        /// Specifies how an attribute is to be coded for the
        /// purposes of analysis.
        /// </summary>
        /// <param name="iAtt">0-based index for the attribute to be modified.</param>
        /// <param name="coding">How the attribute should be coded.</param>
        /// <remarks>
        /// The attributes in our data files are ordered as follows
        /// (assuming the attribute is valid for analysis).
        ///		Part Worth (part)
        ///		Linear (lin)
        ///		Linear Constant (cons)
        ///		Linear None (alin)
        ///		Linear Double (dlin)
        ///		Linear Half (hlin)
        ///		Linear Custom (clin)
        /// </remarks>
        public void SetAttributeCodingMethod(int iAtt, AttributeCodingMethod coding)
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }

            //only the main linear method and part-worth can be legacy via code
            if (coding == AttributeCodingMethod.Custom || coding == AttributeCodingMethod.Double)
            {
                throw new System.ArgumentException("This coding type is not available.");
            }
            else
            {
                _project.AttributeModel.AttributeCodingMethods[iAtt] = coding;
            }
        }

        /// <summary>
        /// Lets you specify the label for the name of a given attribute.
        /// </summary>
        /// <param name="iAtt">0-based index to reference the attribute.</param>
        /// <param name="strLabel">A label that you would like to set.</param>
        public void SetAttributeLabel(int iAtt, string strLabel)
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }

            _project.AttributeModel[iAtt].Label = strLabel;
        }

        /// <summary>
        /// Lets you specify the label for a level of a given attribute.
        /// </summary>
        /// <param name="iAtt">0-based index to reference the attribute.</param>
        /// <param name="iLev">0-based index to reference the level.</param>
        /// <param name="strLabel">A label that you would like to set.</param>
        public void SetAttributeLevelLabel(int iAtt, int iLev, string strLabel)
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }

            _project.AttributeModel[iAtt][iLev].Label = strLabel;
        }

        /// <summary>
        /// Specifies the utility of one attribute level.
        /// </summary>
        /// <param name="iAtt">0-based index to reference the attribute.</param>
        /// <param name="iLev">0-based index to reference the level for the attribute.</param>
        /// <param name="dValue">A utility for the level.</param>
        public void SetAttributeLevelValue(int iAtt, int iLev, double dValue)
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }

            _project.AttributeModel[iAtt][iLev].Value = dValue;
        }

        /// <summary>
        /// Sets the number of burn in iterations to be performed by the estimator.
        /// </summary>
        /// <param name="iValue">The number of burn in iterations.</param>
        public void SetBurnInIterations(int iValue)
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }

            _project.BurnInIterations = iValue;
        }

        /// <summary>
        /// Sets the number of times the program will save results to disk during analysis.
        /// </summary>
        /// <param name="iValue">The number of saved draws.</param>
        public void SetSavedDraws(int iValue)
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }

            _project.SavedDraws = iValue;
        }

        /// <summary>
        /// Sets the number draws that will be computed and then skipped (but checked for convergence) before a draw is saved.
        /// </summary>
        /// <param name="iValue">The number of draws to skip.</param>
        public void SetSkipDraws(int iValue)
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }

            _project.SkipDraws = iValue;
        }

        /// <summary>
        /// Sets how often to save data for graphing.
        /// </summary>
        /// <param name="iValue">The number of draws to skip.</param>
        public void SetSkipGraph(int iValue)
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }

            _project.SkipGraph = iValue;
        }

        /// <summary>
        /// Sets how often to show information in the log file during analysis.
        /// </summary>
        /// <param name="iValue">The number of draws.</param>
        public void SetSkipLog(int iValue)
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }

            _project.SkipLog = iValue;
        }

        /// <summary>
        /// Sets whether or not to save the random beta and alpha matices.
        /// </summary>
        /// <param name="bValue">True to save; false otherwise.</param>
        public void SetSaveRandomDraws(bool bValue)
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }

            _project.SaveRandomDraws = bValue;
        }

        /// <summary>
        /// Sets a value that controls how much weight the estimator
        /// gives to the response for each task.
        /// </summary>
        /// <param name="dValue">A value greater than zero, with
        /// values less than one giving less influence to response
        /// values and values greater than one giving more influence.
        /// Leave this at 1 to have no effect.</param>
        public void SetTaskWeight(double dValue)
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }

            _project.TaskWeight = dValue;
        }

        /// <summary>
        /// Sets whether to estimate no choice effect.
        /// </summary>
        /// <param name="bValue">True to estimate; false otherwise.</param>
        public void SetEstimateNone(bool bValue)
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }

            _project.EstimateNone = bValue;
        }

        /// <summary>
        /// Indicates which variable coding method to use for this model.
        /// </summary>
        /// <param name="varcoding">The variable coding method to use.</param>
        public void SetVariableCoding(VariableCodingMethod varcoding)
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }
            if (varcoding == VariableCodingMethod.Legacy)
            {
                throw new ArgumentException("This coding type is not available.");
            }
            else
            {
                _project.VariableCoding = varcoding;
            }           
        }

        /// <summary>
        /// Seeds the random number generator.
        /// </summary>
        /// <param name="iValue">The new seed value.</param>
        public void SetRandomSeed(int iValue)
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }

            _project.RandomSeed = iValue;
        }

        /// <summary>
        /// Lets you choose whether to use design constraints (default is no).
        /// </summary>
        /// <param name="bValue">True to use constraints; false to leave them disabled.</param>
        public void SetUseConstraints(bool bValue)
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }

            _project.UseConstraints = bValue;
        }

        /// <summary>
        /// Adds a level constraint.
        /// </summary>
        /// <param name="iAtt">0-based index for the attribute to be modified.</param>
        /// <param name="iLev1">0-based index for the first level.</param>
        /// <param name="iLev2">0-based index for the second level.</param>
        /// <remarks>A level constraint specifies that the level of one
        /// attribute has to be greater than the level of another attribute.
        /// e.g. A "good" camera must have a higher resolution than a
        /// "medium" camera.  Level constraints are only applicable to 
        /// attributes whose coding is "part worth".
        /// </remarks>
        public void AddLevelConstraint(int iAtt, int iLev1, int iLev2)
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }

            // Level constraints check the coding stored at the time of the call, so set the coding
            // before adding constraints.
            if (_project.AttributeModel.AttributeCodingMethods[iAtt] != AttributeCodingMethod.PartWorth)
                throw new ArgumentException("Level constraints can only be imposed on part worth attributes.");

            _project.ConstraintInfo.AddLevelConstraint(iAtt, iLev1, iLev2);
        }

        /// <summary>
        /// Adds a linear zero constraint.
        /// </summary>
        /// <param name="iAtt">0-based index for the attribute to be modified.</param>
        /// <param name="comparator">Greater than or less than zero.</param>
        /// <remarks>A linear zero constraint stipulates that a linear attribute must have an
        /// attribute value that is greater than/less than zero. 
        /// e.g. The price attribute must be less than zero.
        /// Linear zero constraints are only applicaple to linear (or similar) attributes.
        /// </remarks>
        public void AddLinearZeroConstraint(int iAtt, CbcConstraintComparator comparator)
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }

            // Any coding other than PartWorth is accepted for a linear zero constraint.
            if (_project.AttributeModel.AttributeCodingMethods[iAtt] == AttributeCodingMethod.PartWorth)
                throw new ArgumentException("Linear zero constraints cannot be imposed on part worth attributes.");

            _project.ConstraintInfo.AddLinearZeroConstraint(iAtt, comparator);
        }

        /// <summary>
        /// Adds a two-linears constraint.
        /// </summary>
        /// <param name="iAtt1">First attribute</param>
        /// <param name="comparator">Less than or greater than?</param>
        /// <param name="iAtt2">Second attribute</param>
        /// <remarks>
        /// A "two linears" constraint is set so that an attribute ratio (ie price / income) with the
        /// specified operator and values that are greater than or less than zero.
        /// e.g. The ratio of income to price is greather than zero.
        /// Two-linear constraints are only applicaple to linear (or similar) attributes.
        /// </remarks>
        public void AddTwoLinearsConstraint(int iAtt1, CbcConstraintComparator comparator, int iAtt2)
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }

            // Both attributes must be non-part-worth. If either one is part worth, the constraint
            // is rejected.
            if (_project.AttributeModel.AttributeCodingMethods[iAtt1] == AttributeCodingMethod.PartWorth
                || _project.AttributeModel.AttributeCodingMethods[iAtt2] == AttributeCodingMethod.PartWorth)
                throw new ArgumentException("Two-linears constraints cannot be imposed on part worth attributes.");

            _project.ConstraintInfo.AddTwoLinearsConstraint(iAtt1, comparator, iAtt2);
        }

        /// <summary>
        /// Lets you choose whether to use sample filters (default is no).
        /// </summary>
        /// <param name="bValue">True to use sample filter; false to leave it disabled.</param>
        /// <remarks>
        /// Sample filters allow you to specify variables that must be the same for 
        /// respondents in order to be analyzed.
        /// e.g. all respondents must be female and from NC.
        /// </remarks>
        public void SetUseRespondentFilter(bool bValue)
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }

            _project.UseRespondentFilter = bValue;
        }

        /// <summary>
        /// Lets you add a respondent filter.
        /// </summary>
        /// <param name="iVariable">0-based index to the variable to be used in the filter.</param>
        /// <param name="comparator">The equality operator.</param>
        /// <param name="dCompareValue">The variable's desired value.</param>
        public void AddRespondentFilter(int iVariable, RespondentFilterComparator comparator, double dCompareValue)
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }

            _project.RespondentFilterInfo.AddRespondentFilter(iVariable, comparator, dCompareValue);
        }

        /// <summary>
        /// Sets the prior degrees of freedom for the prior
        /// covariance matrix.
        /// </summary>
        /// <param name="iValue">Degrees of freedom for the prior covariance matrix.</param>
        public void SetPriorDegreesOfFreedom(int iValue)
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }

            _project.PriorDegreesOfFreedom = iValue;
        }

        /// <summary>
        /// Sets the prior variance for the prior covariance matrix.
        /// </summary>
        /// <param name="dValue">The prior variance..</param>
        public void SetPriorVariance(double dValue)
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }

            _project.PriorVariance = dValue;
        }

        /// <summary>
        /// Sets whether to use a custom prior covariance matrix.
        /// </summary>
        /// <param name="bValue">True to use a custom matrix; false to use the IR=0 default.</param>
        public void SetUsePriorCovarianceMatrix(bool bValue)
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }

            _project.UsePriorCovarianceMatrix = bValue;
        }

        /// <summary>
        /// Sets a custom prior covariance matrix.
        /// </summary>
        /// <param name="matrix">The matrix to be used.</param>
        public void SetPriorCovarianceMatrix(double[,] matrix)
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }

            _project.PriorCovarianceMatrixInfo.SetPriorCovarianceMatrix(matrix);
        }

        /// <summary>
        /// Sets the type to be used for the alpha matrix.
        /// </summary>
        /// <param name="enumType">The alpha matrix type.</param>
        public void SetAlphaMatrixType(AlphaMatrixType enumType)
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }

            _project.AlphaMatrixInfo.Type = enumType;
        }

        /// <summary>
        /// Sets the covariate to be included in the alpha matrix.
        /// </summary>
        /// <param name="iIdx">0-based index to the covariate to be modified.</param>
        /// <param name="bInclude">Whether or not to include the covariate.</param>
        /// <param name="strLabel">A convenient String label for the covariate.</param>
        /// <param name="enumType">Numeric or Categorical.</param>
        /// <param name="iNumCategories">Number of categories.</param>
        /// <remarks>You must load a project with a valid demographic file
        /// in order for this method to work.  This method will throw an exception
        /// if the index is out of bounds.</remarks>
        public void SetCovariate(int iIdx, bool bInclude, string strLabel, VariableType enumType, int iNumCategories)
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }

            // Only indexes greater than NumCovariates are rejected here. An index equal to
            // NumCovariates, or a negative one, passes this check and goes on to SetCovariate.
            if (iIdx > _project.AlphaMatrixInfo.NumCovariates)
            {
                throw new Exception(
                    "The index is invalid.  Please specify a demographic file or check it for enough columns.");
            }

            _project.AlphaMatrixInfo.SetCovariate(iIdx, bInclude, strLabel, enumType, iNumCategories);
        }

        /// <summary>
        /// Specifies the means that should be used in a custom prior covariance
        /// matrix.
        /// </summary>
        /// <param name="means">The covariance structure that holds the alpha
        /// means.</param>
        public void SetCustomPriorAlphaMeans(double[] means)
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }

            // The caller's array is stored as passed, with no length check against the covariates.
            _project.AlphaMatrixInfo.CustomPriorAlphaMeans = means;
        }

        /// <summary>
        /// Specifies the variances that should be used in a custom prior covariance
        /// matrix.
        /// </summary>
        /// <param name="variances">The covariance structure that holds the alpha
        /// variances.</param>
        public void SetCustomPriorAlphaVariances(double[,] variances)
        {
            if (_project == null)
            {
                throw new NullReferenceException("There is no project open.  Please create one before continuing.");
            }

            _project.AlphaMatrixInfo.CustomPriorAlphaVariances = variances;
        }
    }
}
