using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Files.Readers.Conjoint.LegacyAtt
{
    /// <summary>
    /// Reads a legacy attribute (ATT) file, plain text: one block per attribute, its level labels one a
    /// line, blocks separated by blank lines. An optional "[Attributes]" section then gives one
    /// tab-separated line per attribute: its label, then its level values (invariant culture); an
    /// optional "[Tasks]" section one tab-separated line per task: label, Random or Fixed, 1 (included) or 0.
    /// </summary>
    public class LegacyAttributeFileReader
    {
        public LegacyAttributeFileReader(string file)
        {
            string section = null;
            Attribute current = null;
            int row = 0;
            foreach (var line in File.ReadAllLines(file))
            {
                var text = line.Trim();
                if (text.StartsWith("["))
                {
                    section = text.ToLowerInvariant();
                    ContainsAttributeInfoSection |= section == "[attributes]";
                    continue;
                }
                if (text.Length == 0)
                {
                    current = null;
                    continue;
                }
                var fields = text.Split('\t').Select(f => f.Trim()).ToArray();
                if (section == null)
                {
                    if (current == null)
                        AttributeTable.Add(current = new Attribute(string.Empty));
                    current.Add(new AttributeLevel(text, 0));
                }
                else if (section == "[attributes]" && row < AttributeTable.Count)
                {
                    var attribute = AttributeTable[row++];
                    attribute.Label = fields[0];
                    for (int j = 0; j < attribute.Count && j + 1 < fields.Length; j++)
                        attribute[j].Value = double.Parse(fields[j + 1], CultureInfo.InvariantCulture);
                }
                else if (section == "[tasks]")
                {
                    TaskListInfo.Add((fields[0],
                        fields.Length > 1 && fields[1].ToLowerInvariant() == "fixed" ? CbcChoiceTaskType.Fixed : CbcChoiceTaskType.Random,
                        fields.Length < 3 || fields[2] != "0"));
                }
            }
        }

        public List<Attribute> AttributeTable { get; } = new List<Attribute>();

        /// <summary>Whether the file gives attribute labels and level values.</summary>
        public bool ContainsAttributeInfoSection { get; private set; }

        public List<(string Label, CbcChoiceTaskType Type, bool Include)> TaskListInfo { get; } = new List<(string, CbcChoiceTaskType, bool)>();
    }
}
