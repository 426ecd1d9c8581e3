/*
 * Writes an indented UTF-8 XML layout that tells which column of a utilities data file holds the
 * respondent ID, the fit value, each demographic, each attribute's utilities, each interaction
 * term and the none option. The single method walks the attribute model in a fixed order and keeps
 * one running column counter, so each element that needs a column takes the next number in
 * sequence. Column 1 is the respondent ID, column 2 is the fit value when a fit header is given,
 * the demographics come next, and every utility column follows them. Matrix or internal codings,
 * and unknown codings, throw an exception after part of the file has been written.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;

namespace BRASATEC.Files.Writers.Conjoint.OnlineSimulatorLayout
{
    /// <summary>Responsible for generating OLS layout data files for Conjoint.</summary>
    public static class OnlineSimulatorLayoutFileWriter
    {
        /// <summary>
        /// Builds an OLS layout file from the specified attribute model.
        /// </summary>
        public static void Create(string strFile, string strCreator, string strProject, string strRespIDColumnHeader, string strFitColumnHeader, IEnumerable<string> colDemographics, IAttributeModel modelinfo, bool bNoneOption)
        {
            // The using block disposes the writer, which closes the file both on success and when
            // a coding exception is thrown partway through.
            using (XmlTextWriter writer = new XmlTextWriter(strFile, Encoding.UTF8))
            {
                writer.Formatting = System.Xml.Formatting.Indented;
                writer.WriteStartDocument();
                writer.WriteStartElement("sawtoothSoftwareLayout");
                writer.WriteAttributeString("creator", strCreator);

                // A null or empty fit header means no fit column, so the demographic and utility
                // columns after it all start one number lower.
                bool hasFitVariable = !string.IsNullOrEmpty(strFitColumnHeader);

                writer.WriteStartElement("segmentationVariables");
                writer.WriteStartElement("variable");
                // The respondent ID is fixed at column 1, whatever else is present.
                writer.WriteAttributeString("column", "1");
                writer.WriteAttributeString("isRespondentId", "true");
                writer.WriteElementString("variableLabel", strRespIDColumnHeader);
                writer.WriteEndElement();
                if (colDemographics != null)
                {
                    string[] demogs = colDemographics.ToArray();
                    for (int i = 0; i < demogs.Length; i++)
                    {
                        writer.WriteStartElement("variable");
                        // Demographics begin right after the respondent ID and the optional fit
                        // column: with two demographics and a fit header they get columns 3 and 4,
                        // and without a fit header they get 2 and 3.
                        writer.WriteAttributeString("column", (i + (hasFitVariable ? 3 : 2)).ToString());
                        writer.WriteAttributeString("variableType", "number");
                        writer.WriteElementString("variableLabel", demogs[i]);
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();

                writer.WriteStartElement("utilities");
                writer.WriteElementString("runName", strProject);

                if (hasFitVariable)
                {
                    writer.WriteStartElement("fit");
                    writer.WriteAttributeString("column", "2");
                    writer.WriteElementString("label", strFitColumnHeader);
                    writer.WriteEndElement();
                }

                // The counter starts at the first column after the demographics and must agree
                // with the numbering above: with a fit header and two demographics it starts at 3
                // + 2 = 5.
                int current = hasFitVariable ? 3 : 2;

                if (colDemographics != null)
                {
                    current += colDemographics.Count();
                }

                // Attributes are written in model order, and their output numbers are the 0-based
                // model indexes plus one.
                for (int i = 0; i < modelinfo.Count; i++)
                {
                    writer.WriteStartElement("attribute");
                    writer.WriteAttributeString("number", (i + 1).ToString());


                    // This first switch only sets XML attributes on the attribute element, because
                    // the writer rejects attributes once child content such as the label has been
                    // written. Linear-style codings use one column for the whole attribute.
                    switch (modelinfo.AttributeCodingMethods[i])
                    {
                        case AttributeCodingMethod.PartWorth:
                            writer.WriteAttributeString("coding", "partworth");
                            break;
                        case AttributeCodingMethod.Linear:
                        case AttributeCodingMethod.UserItem:
                        case AttributeCodingMethod.Paired:
                            writer.WriteAttributeString("coding", "linear");
                            // Paired attributes also take a column here but write no levels below.
                            writer.WriteAttributeString("column", (current++).ToString());
                            break;
                        case AttributeCodingMethod.SSInternalCode:
                        case AttributeCodingMethod.Matrix:
                            throw new Exception("This attribute coding is unsupported at this time.");
                        case AttributeCodingMethod.Excluded:
                            writer.WriteAttributeString("coding", "excluded");
                            break;
                        default:
                            throw new Exception("Unknown attribute coding");
                    }

                    writer.WriteElementString("label", modelinfo[i].Label);

                    // This second switch writes the levels. Part-worth levels each take a column,
                    // linear and user-item levels carry a value instead of a column, and excluded
                    // levels carry only a label.
                    switch (modelinfo.AttributeCodingMethods[i])
                    {
                        case AttributeCodingMethod.PartWorth:
                            for (int j = 0; j < modelinfo[i].Count; j++)
                            {
                                writer.WriteStartElement("level");
                                writer.WriteAttributeString("number", (j + 1).ToString());
                                // A part-worth attribute with 3 levels that starts with the
                                // counter at 5 uses columns 5, 6 and 7 and leaves the counter at
                                // 8.
                                writer.WriteAttributeString("column", (current++).ToString());
                                writer.WriteElementString("label", modelinfo[i][j].Label);
                                writer.WriteEndElement();
                            }
                            break;
                        case AttributeCodingMethod.Linear:
                        case AttributeCodingMethod.UserItem:
                            for (int j = 0; j < modelinfo[i].Count; j++)
                            {
                                writer.WriteStartElement("level");
                                writer.WriteAttributeString("number", (j + 1).ToString());
                                writer.WriteElementString("label", modelinfo[i][j].Label);
                                writer.WriteElementString("value", modelinfo[i][j].Value.ToString());
                                writer.WriteEndElement();
                            }
                            break;
                        case AttributeCodingMethod.Matrix:
                        case AttributeCodingMethod.SSInternalCode:
                            throw new Exception("This attribute coding is unsupported at this time.");
                        case AttributeCodingMethod.Paired:
                            break;
                        case AttributeCodingMethod.Excluded:
                            for (int l = 0; l < modelinfo[i].Count; l++)
                            {
                                writer.WriteStartElement("level");
                                writer.WriteAttributeString("number", (l + 1).ToString());
                                writer.WriteElementString("label", modelinfo[i][l].Label);
                                writer.WriteEndElement();
                            }
                            break;
                        default:
                            throw new Exception("Unknown attribute coding");
                    }
                    writer.WriteEndElement();
                }

                // Interactions are written after all attributes, so their columns follow every
                // main-effect column.
                for (int i = 0; i < modelinfo.Interactions.Count; i++)
                {
                    AttributeInteraction interaction = modelinfo.Interactions[i];
                    int numlevels1 = 0;
                    int numlevels2 = 0;
                    // Neither switch has a default case, so a coding that is not listed leaves its
                    // level count at zero, and the interaction element is then written with no
                    // terms.
                    switch (modelinfo.AttributeCodingMethods[interaction.Attribute1])
                    {
                        case AttributeCodingMethod.Excluded:
                            // Inside the loop, continue skips this whole interaction, so no
                            // element is written and no column is used when either attribute is
                            // excluded.
                            continue;
                        case AttributeCodingMethod.PartWorth:
                        case AttributeCodingMethod.Matrix:
                            // A part-worth or matrix attribute adds one term per level to the
                            // interaction, while the codings below count as a single term.
                            numlevels1 = modelinfo[interaction.Attribute1].Count;
                            break;
                        case AttributeCodingMethod.Linear:
                        case AttributeCodingMethod.UserItem:
                        case AttributeCodingMethod.SSInternalCode:
                        case AttributeCodingMethod.Paired:
                            numlevels1 = 1;
                            break;
                    }
                    switch (modelinfo.AttributeCodingMethods[interaction.Attribute2])
                    {
                        case AttributeCodingMethod.Excluded:
                            continue;
                        case AttributeCodingMethod.PartWorth:
                        case AttributeCodingMethod.Matrix:
                            numlevels2 = modelinfo[interaction.Attribute2].Count;
                            break;
                        case AttributeCodingMethod.Linear:
                        case AttributeCodingMethod.UserItem:
                        case AttributeCodingMethod.SSInternalCode:
                        case AttributeCodingMethod.Paired:
                            numlevels2 = 1;
                            break;
                    }

                    writer.WriteStartElement("interaction");
                    writer.WriteAttributeString("attribute1", (interaction.Attribute1 + 1).ToString());
                    writer.WriteAttributeString("attribute2", (interaction.Attribute2 + 1).ToString());

                    // Each pair of levels gets its own term and column, so there are numlevels1 ×
                    // numlevels2 terms: a 3-level part-worth attribute paired with a linear one
                    // gives 3 terms, and paired with a 4-level part-worth attribute it gives 12.
                    for (int j = 0; j < numlevels1; j++)
                    {
                        for (int k = 0; k < numlevels2; k++)
                        {
                            writer.WriteStartElement("term");
                            writer.WriteAttributeString("attribute1Level", (j + 1).ToString());
                            writer.WriteAttributeString("attribute2Level", (k + 1).ToString());
                            // Term level numbers are 1-based, so a term of two linear attributes
                            // is written as level 1 by level 1.
                            writer.WriteAttributeString("column", (current++).ToString());
                            writer.WriteEndElement();
                        }
                    }
                    writer.WriteEndElement();
                }

                // The none option takes the column after all attribute and interaction columns.
                if (bNoneOption)
                {
                    writer.WriteStartElement("none");
                    writer.WriteAttributeString("column", (current++).ToString());
                    writer.WriteEndElement();
                }

                // This closes the utilities element, and the next call closes the root element
                // opened at the start.
                writer.WriteEndElement();

                writer.WriteEndElement();

                // Ending the document also closes any elements still left open.
                writer.WriteEndDocument();
            }
        }
    }
}
