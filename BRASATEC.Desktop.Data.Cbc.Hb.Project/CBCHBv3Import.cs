using System;
using System.IO;
using System.Linq;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;
using BRASATEC.Desktop.Data.RespondentFilterInfo;
using BRASATEC.Desktop.Legacy.Progress;
using BRASATEC.Files.Readers.Cbc;
using BRASATEC.Files.Readers.Cbc.LegacyCho;
using BRASATEC.Files.Readers.Conjoint.LegacyAtt;
using BRASATEC.Files.Readers.Conjoint.LegacyEffects;
using BRASATEC.Files.Readers.Conjoint.LegacyVal;
using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;

namespace BRASATEC.Desktop.Data.Cbc.Hb.Project
{
    /// <summary>
    /// Builds a new project from a legacy choice file plus optional ATT, EFF, VAL and CON files,
    /// chosen by extension. The order of steps matters: attributes first, then VAL overrides, then
    /// codings, which decide the prior covariance setup.
    /// </summary>
    internal class CBCHBv3Import
    {
        /// <summary>
        /// Import the data from the legacy files into this project.
        /// </summary>
        public static CBCHBProjectParams Import(
            string strDataFile, string[] astrImportFiles, bool bAddBakExtensions,
            IStatus status, IUserInteraction request)
        {
            CBCHBProjectParams projectInfo = new CBCHBProjectParams();

            LegacyAttributeFileReader attFileReader = null;
            LegacyEffectsFileReader effFileReader = null;
            LegacyLevelValuesFileReader valFileReader = null;
            LegacyConstraintFileReader conFileReader = null;

            if (status != null)
            {
                status.Begin();
                status.SetPosition(0, "Creating a new project, please wait...");
            }

            // verify data extensions 
            string strDataExt = Path.GetExtension(strDataFile);
            // Extension checks ignore case. Both .cho and .chs are read as Cho data; any other
            // extension ends the import before any file is touched.
            if (string.Compare(strDataExt, ".cho", true) == 0 || string.Compare(strDataExt, ".chs", true) == 0)
            {
                projectInfo.CBCData.SetFileType(DataFileTypes.Cho);
                projectInfo.CBCData.SetDataFile(strDataFile);
            }
            else
                throw (new Exception("The data file is invalid."));

            // load the files
            foreach (string strFile in astrImportFiles)
            {
                if (status != null)
                    status.IncrementPosition(string.Format("Reading '{0}'...", strFile));

                // Files with any other extension are skipped but still renamed below when
                // bAddBakExtensions is set. If two files share an extension, the later one wins.
                string strExt = Path.GetExtension(strFile);
                if (string.Compare(strExt, ".att", true) == 0)
                    attFileReader = new LegacyAttributeFileReader(strFile);
                else if (string.Compare(strExt, ".eff", true) == 0)
                    effFileReader = new LegacyEffectsFileReader(strFile);
                else if (string.Compare(strExt, ".val", true) == 0)
                    valFileReader = new LegacyLevelValuesFileReader(strFile);
                else if (string.Compare(strExt, ".con", true) == 0)
                    conFileReader = new LegacyConstraintFileReader(strFile);

                // add .bak extensions to the original files
                if (bAddBakExtensions)
                {
                    // Copy-then-delete leaves the original only as name.bak, and an existing .bak
                    // is overwritten. The readers above must already hold their data by now.
                    File.Copy(strFile, strFile + ".bak", true);
                    File.Delete(strFile);
                }
            }

            // build an attribute set from the ATT, VAL, and EFFECTS files
            bool bUseValLabels = false;
            bool bUseValValues = false;
            // An ATT file with at least one attribute takes priority over the definitions in the
            // choice file header.
            if (attFileReader != null && attFileReader.AttributeTable.Count > 0)
            {
                projectInfo.AttributeModel = new AttributeModel(attFileReader.AttributeTable);

                // if the ATT file contains the ABDATA info section and a VAL file exists, compare the ATT file against the VAL file
                if (valFileReader != null && attFileReader.ContainsAttributeInfoSection)
                {
                    bUseValLabels = true;
                }
                // if the ATT file does not contain the ABDATA info stuff, and a VAL file exists, everything comes from the VAL file
                if (valFileReader != null && !attFileReader.ContainsAttributeInfoSection)
                {
                    bUseValValues = true;
                }

                // no ABDATA info section and no VAL file...set the level values to default values
                if (!projectInfo.AttributeModel.AreAttributeLevelValuesInitialized() && valFileReader == null)
                {
                    // Default level values are 1-based positions, so three levels become 1, 2 and
                    // 3. This only applies to attributes that still lack values.
                    for (int i = 0; i < projectInfo.AttributeModel.Count; i++)
                    {
                        if (!projectInfo.AttributeModel[i].AreLevelValuesInitialized())
                        {
                            for (int j = 0; j < projectInfo.AttributeModel[i].Count; j++)
                                projectInfo.AttributeModel[i][j].Value = j + 1;
                        }
                    }
                }

                // no ABDATA info section and no VAL file...set the attribute labels to default labels
                if (!projectInfo.AttributeModel.AreAttributeLabelsInitialized() && valFileReader == null)
                {
                    for (int i = 0; i < projectInfo.AttributeModel.Count; i++)
                    {
                        // Only empty labels are replaced, so the first attribute becomes
                        // "Attribute 1".
                        if (projectInfo.AttributeModel[i].Label.Length == 0)
                            projectInfo.AttributeModel[i].Label = string.Format("Attribute {0}", i + 1);
                    }
                }

                // for max diff data we are going to set all attributes to dummy i.e. none is included in the design matrix
                // regardless of what is in the ATT file
                if (LegacyChoiceFileReader.IsMaxDiffData(projectInfo.CBCData.DataFile))
                {
                    // Set after the ATT data, so MaxDiff data overrides any coding the ATT file
                    // gave.
                    for (int i = 0; i < projectInfo.AttributeModel.Count; i++)
                    {
                        projectInfo.AttributeModel.AttributeCodingMethods[i] =
                            AttributeCodingMethod.NoneIncluded;
                    }
                }
            }
            // no ATT file...the attribute definitions are stored in the header of the CHO file
            else if (File.Exists(projectInfo.CBCData.DataFile))
            {
                // With no ATT file, attributes come from the CHO header with placeholder labels
                // and 1-based level values.
                int[] adLevels;
                AttributeCodingMethod[] adCodings;

                // create the attribute definitions from the choice data file
                LegacyChoiceFileReader.BuildAttributeTable(projectInfo.CBCData.DataFile, out adLevels, out adCodings);

                // create the attributes appropriately
                for (int i = 0; i < adLevels.Length; i++)
                {
                    var attribute = new Attribute(
                        $"Attribute {i + 1}",
                        AttributeRankOrder.OriginalOrder,
                        false,
                        BRASATEC.Data.Abstractions.VariableType.Unset,
                        null);

                    for (int j = 0; j < adLevels[i]; j++)
                        attribute.Add(new AttributeLevel($"Level {j + 1}", j + 1));

                    projectInfo.AttributeModel.Add(attribute);
                    projectInfo.AttributeModel.AttributeCodingMethods[i] = adCodings[i];
                }

                // change the flags
                bUseValLabels = false;
                // Here labels are placeholders, so VAL data overwrites them without asking.
                bUseValValues = valFileReader != null;
            }

            // now initialize the attribute levels; attribute set up may have changed above
            if (valFileReader != null)
            {
                // The VAL file must match the attribute count and each level count exactly; any
                // mismatch throws and leaves no partial project.
                if (valFileReader.AttributeLabels.Length != projectInfo.AttributeModel.Count)
                    throw new Exception("The number of attributes from the VAL file does not match the ATT");

                for (int i = 0; i < projectInfo.AttributeModel.Count; i++)
                {
                    Attribute attribute = projectInfo.AttributeModel[i];

                    // check the lengths
                    if (attribute.Count != valFileReader.LevelValues[i].Length)
                        throw new Exception(string.Format("The number of levels for attribute {0} from the VAL file does not match the ATT", i + 1));

                    // use attribute values from the .att file and VAL except if there are differences
                    if (bUseValLabels)
                    {
                        // check label
                        if (attribute.Label != valFileReader.AttributeLabels[i])
                        {
                            string strMsg = string.Format("The label for attribute {0} found in the ATT file\n\n   '{1}'\n\ndoes not match the one found in the VAL file\n\n   '{2}'\n\nWould you like to use the label from the ATT file or the VAL file?", i + 1, attribute.Label, valFileReader.AttributeLabels[i]);
                            // Button index 1 is the second choice, "Use the VAL file"; any other
                            // answer keeps the ATT label.
                            if (request.Present(strMsg, "Label Mismatch", "Use the ATT file", "Use the VAL file") == 1)
                                attribute.Label = valFileReader.AttributeLabels[i];
                        }

                        // check values
                        bool bValuesEqual = true;
                        for (int j = 0; j < attribute.Count; j++)
                        {
                            if (attribute[j].Value != valFileReader.LevelValues[i][j])
                                bValuesEqual = false;
                        }
                        if (!bValuesEqual)
                        {
                            string strMsg = string.Format("The level values for attribute {0} found in the ATT file do not match those found in the VAL file.  Would you like to use the values from the ATT file or the VAL file?", i + 1, attribute.Label, valFileReader.AttributeLabels[i]);
                            if (request.Present(strMsg, "Level Value Mismatch", "Use the ATT file", "Use the VAL file") == 1)
                                for (int j = 0; j < attribute.Count; j++)
                                    attribute[j].Value = valFileReader.LevelValues[i][j];
                        }
                    }
                    else if (bUseValValues)
                    {
                        // don't check any just use the ones from the file
                        attribute.Label = valFileReader.AttributeLabels[i];
                        for (int j = 0; j < attribute.Count; j++)
                            attribute[j].Value = valFileReader.LevelValues[i][j];
                    }
                }
            }

            // initialize the attribute codings from an '.eff' file
            if (effFileReader != null && effFileReader.Codings != null)
            {
                // Every attribute first defaults to effects coding, then the EFF codings replace
                // it by position. If the EFF file lists more codings than there are attributes,
                // the exception is swallowed and the codings set so far are kept.
                try
                {
                    // initialize the codings 
                    for (int i = 0; i < projectInfo.AttributeModel.Count; i++)
                        projectInfo.AttributeModel.AttributeCodingMethods[i] = AttributeCodingMethod.EffectsCoding;
                    for (int i = 0; i < effFileReader.Codings.Length; i++)
                        projectInfo.AttributeModel.AttributeCodingMethods[i] = effFileReader.Codings[i];
                }
                catch (Exception)
                {
                }
            }

            // initialize the attribute interactions from an '.eff' file
            if (effFileReader != null && effFileReader.Interactions != null)
            {
                foreach (AttributeInteraction attributeInteraction in effFileReader.Interactions)
                {
                    projectInfo.AttributeModel.Interactions.Add(new AttributeInteraction(
                        attributeInteraction.Attribute1, attributeInteraction.Attribute2));
                }
            }

            // build the task list info.
            if (attFileReader != null && attFileReader.TaskListInfo.Count() > 0)
            {
                // Task info from the ATT file takes priority; otherwise it is rebuilt from the
                // choice file when that file exists.
                projectInfo.CBCData.TaskInfoList = attFileReader.TaskListInfo
                    .ToCbcChoiceTaskListItemList()
                    .ToArray();
            }
            else if (File.Exists(projectInfo.CBCData.DataFile))
            {
                projectInfo.CBCData.TaskInfoList = BuildChoiceTaskList.BuildTaskListFromLegacyChoice(projectInfo.CBCData.DataFile).ToArray();
            }

            // import the constraints
            if (conFileReader != null)
            {
                // Constraints are switched on only when the CON file actually lists some.
                projectInfo.ConstraintList.Enabled = (conFileReader.Constraints.Length > 0);
                foreach (CbcConstraint constraint in conFileReader.Constraints)
                    projectInfo.ConstraintList.AddConstraint(constraint);
            }

            // initialize the prior covariance matrix.  if we are using dummy coding and there is no 'none' option
            // then initialize it for the legacy type setup.
            bool bEnablePriorCovarianceMatrix = (projectInfo.CBCData.GetNoneOption() == CbcChoiceTaskNoneOption.NoneOptionNotPresent);
            // The legacy prior covariance is used only when there is no none option and every
            // attribute is NoneIncluded with exactly one dummy-coded parameter.
            int iNumAttributes = projectInfo.AttributeModel.Count;
            for (int i = 0; i < iNumAttributes && bEnablePriorCovarianceMatrix; i++)
            {
                if (projectInfo.AttributeModel.AttributeCodingMethods[i] != AttributeCodingMethod.NoneIncluded)
                    bEnablePriorCovarianceMatrix = false;
                if (projectInfo.AttributeModel.GetCodedParameterCount(i, VariableCodingMethod.DummyCoding, false) != 1)
                    bEnablePriorCovarianceMatrix = false;
            }
            if (bEnablePriorCovarianceMatrix)
            {
                double[][] adblCov = new double[iNumAttributes][];
                for (int i = 0; i < iNumAttributes; i++)
                {
                    adblCov[i] = new double[iNumAttributes];
                    for (int j = 0; j < iNumAttributes; j++)
                        adblCov[i][j] = i == j ? 2 : 1;
                }
                projectInfo.PriorCovarianceMatrix.Enabled = true;
                projectInfo.PriorCovarianceMatrix.Matrix = adblCov;
            }

            // initialize params
            if (effFileReader != null)
                projectInfo.EstimateNoneIfPresent.Value = effFileReader.EstimateNone;

            // close the status window
            if (status != null)
                status.End();

            return projectInfo;
        }
    }
}
