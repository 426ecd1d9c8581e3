/*
 * Maps a CBC model's coded parameter vector onto its expanded utilities. Each utility becomes a
 * row of weights over the parameters, so multiplying the matrix by a parameter vector gives the
 * utilities. Terms builds rows and labels together, so GetExpandedVariableLabels and
 * GetExpansionMatrix line up row for row. Main-effect rows come from coding a one-attribute
 * concept through CbcDesignCoder and slicing out that attribute's block at its column offset.
 * Interaction rows are products of two attributes' main-effect rows, placed after all main-effect
 * columns, and the none row weighs the last parameter.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Build.Cbc.Legacy;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.VariableCoding.Abstractions;

namespace BRASATEC.Analysis.Conjoint.Core
{
    /// <summary>
    /// Expands coded parameters into utilities: one per level of a part-worth attribute, one (the
    /// coefficient) for a value-coded attribute, none for an excluded one; then the interaction
    /// terms (attribute 1 outer, attribute 2 inner) and the none, the order of the online
    /// simulator layout.
    /// </summary>
    public static class EffectsCodingHelpers
    {
        /// <summary>
        /// One expanded utility: its label and its weights, first over the attribute's own columns
        /// and later over the whole parameter vector.
        /// </summary>
        private class Term
        {
            public string Label;
            public double[] Row;
        }

        public static IEnumerable<string> GetExpandedVariableLabels(IAttributeModel model, bool includeNone, bool mainEffectsOnly) =>
            Terms(model, VariableCodingMethod.DummyEffects, includeNone, mainEffectsOnly).Select(t => t.Label);

        /// <summary>One row per expanded utility (label order), one column per coded parameter.</summary>
        public static double[][] GetExpansionMatrix(IAttributeModel model, VariableCodingMethod coding, bool includeNone, bool mainEffectsOnly) =>
            Terms(model, coding, includeNone, mainEffectsOnly).Select(t => t.Row).ToArray();

        /// <summary>
        /// Level-coded attributes get one utility per level in Terms; every other method except
        /// Exclude gets a single utility.
        /// </summary>
        public static bool IsLevelCoded(AttributeCodingMethod method) =>
            method == AttributeCodingMethod.Effects || method == AttributeCodingMethod.Dummy || method == AttributeCodingMethod.NoneIncluded;

        /// <summary>First coded column of each attribute.</summary>
        public static int[] GetColumnOffsets(IAttributeModel model)
        {
            // Running sum of the column counts of the attributes before each one: counts 3, 1 and
            // 2 give offsets 0, 3 and 4. An empty model gives an empty array.
            var offsets = new int[model.Count];
            for (int a = 1; a < model.Count; a++)
                offsets[a] = offsets[a - 1] + model.GetAttributeColumnCount(a - 1);
            return offsets;
        }

        /// <summary>The coded columns of the attribute for each of its levels (linear: the centred value).</summary>
        public static double[][] GetLevelColumns(IAttributeModel model, VariableCodingMethod coding, int attribute)
        {
            var coder = new CbcDesignCoder(model, CbcChoiceTaskNoneOption.NoNone, coding, null, CbcChoiceTaskResponseType.PerTask, 0);
            int offset = GetColumnOffsets(model)[attribute], count = model.GetAttributeColumnCount(attribute);
            return Enumerable.Range(1, model[attribute].Count).Select(level =>
            {
                // Only this attribute's slot holds the 1-based level; the slice below keeps just
                // this attribute's columns.
                var concept = new double[model.Count];
                concept[attribute] = level;
                return coder.CodeConcept(concept, false).Skip(offset).Take(count).ToArray();
            }).ToArray();
        }

        private static List<Term> Terms(IAttributeModel model, VariableCodingMethod coding, bool includeNone, bool mainEffectsOnly)
        {
            int parameters = model.GetCodedParameterCount(coding, includeNone, false);
            var offsets = GetColumnOffsets(model);
            // Per attribute: the labels and coded columns of its utilities.
            var own = new List<Term>[model.Count];
            var terms = new List<Term>();
            for (int a = 0; a < model.Count; a++)
            {
                var method = model.AttributeCodingMethods[a];
                var attribute = model[a];
                // Rows are still local to the attribute here, so interactions can multiply them
                // before Place pads them to the full parameter width.
                own[a] = method == AttributeCodingMethod.Exclude ? new List<Term>()
                    : IsLevelCoded(method) ? GetLevelColumns(model, coding, a).Select((c, l) => new Term { Label = attribute.Label + ": " + attribute[l].Label, Row = c }).ToList()
                    : new List<Term> { new Term { Label = attribute.Label, Row = new[] { 1.0 } } };
                terms.AddRange(own[a].Select(t => new Term { Label = t.Label, Row = Place(parameters, offsets[a], t.Row) }));
            }
            // Interaction columns start right after the last attribute's block; a model with no
            // attributes starts at 0.
            int column = offsets.Length == 0 ? 0 : offsets[model.Count - 1] + model.GetAttributeColumnCount(model.Count - 1);
            foreach (var i in model.Interactions)
            {
                // Each interaction takes the product of the two attributes' column counts, and
                // column advances by that width whether or not rows are added.
                int width = model.GetAttributeColumnCount(i.Attribute1) * model.GetAttributeColumnCount(i.Attribute2);
                if (!mainEffectsOnly)
                {
                    // Each row is the outer product of the two local rows, with attribute 1's
                    // value outer: [1, 0] with [-1, -1] gives [-1, -1, 0, 0].
                    foreach (var t1 in own[i.Attribute1])
                        foreach (var t2 in own[i.Attribute2])
                            terms.Add(new Term { Label = t1.Label + " x " + t2.Label, Row = Place(parameters, column, t1.Row.SelectMany(v1 => t2.Row.Select(v2 => v1 * v2)).ToArray()) });
                }
                column += width;
            }
            if (includeNone)
                terms.Add(new Term { Label = "NONE", Row = Place(parameters, parameters - 1, new[] { 1.0 }) });
            return terms;
        }

        /// <summary>
        /// Zero-pads values into a row of the given length starting at offset; Array.CopyTo throws
        /// when the values run past the end.
        /// </summary>
        private static double[] Place(int length, int offset, double[] values)
        {
            var row = new double[length];
            values.CopyTo(row, offset);
            return row;
        }
    }
}
