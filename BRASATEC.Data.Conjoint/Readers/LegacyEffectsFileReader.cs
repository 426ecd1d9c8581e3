using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Files.Readers.Conjoint.LegacyEffects
{
    /// <summary>
    /// Reads a legacy effects (EFF) file, plain text, whitespace-separated: line 1 the coding of each
    /// attribute in order (p part-worth, l linear, u user-specified, x excluded); line 2 1 when the none
    /// is estimated, else 0; each further line two 1-based attribute numbers that interact.
    /// </summary>
    public class LegacyEffectsFileReader
    {
        public LegacyEffectsFileReader(string file)
        {
            var lines = File.ReadAllLines(file).Where(l => l.Trim().Length > 0)
                .Select(l => l.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)).ToArray();
            Codings = lines.Length > 0 ? lines[0].Select(ToCoding).ToArray() : null;
            EstimateNone = lines.Length < 2 || lines[1][0] != "0";
            foreach (var pair in lines.Skip(2))
                Interactions.Add(new AttributeInteraction(int.Parse(pair[0]) - 1, int.Parse(pair[1]) - 1));
        }

        public AttributeCodingMethod[] Codings { get; }

        public List<AttributeInteraction> Interactions { get; } = new List<AttributeInteraction>();

        public bool EstimateNone { get; }

        private static AttributeCodingMethod ToCoding(string code)
        {
            switch (code.ToLowerInvariant())
            {
                case "p": return AttributeCodingMethod.PartWorth;
                case "l": return AttributeCodingMethod.Linear;
                case "u": return AttributeCodingMethod.UserItem;
                case "x": return AttributeCodingMethod.Exclude;
                default: throw new FormatException($"'{code}' is not an attribute coding of the effects file.");
            }
        }
    }
}
