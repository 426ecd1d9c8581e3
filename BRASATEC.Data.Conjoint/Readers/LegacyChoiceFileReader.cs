/*
 * Reads legacy CHO or CHS files as a flat queue of whitespace-separated tokens, so line breaks
 * carry no meaning and a respondent may span any number of lines. ReadNextRespondent first takes
 * the counts from the respondent's header, then consumes exactly as many tokens as they call for;
 * a wrong count shifts every later value. The file extension alone decides whether answers are
 * choices or allocations. The static helpers walk the whole file through ForEach, which hands over
 * each respondent together with the reader, so NoneFlag and MaxDepth can be read while they still
 * describe that respondent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Files.Readers.Cbc.LegacyCho
{
    /// <summary>
    /// Reads a legacy CHO (choices) or CHS (allocations) file: whitespace-separated numbers read as
    /// one stream; lines starting with '#' are header lines ("#demographic &lt;categories&gt; &lt;label&gt;",
    /// categories -1 = continuous). Per respondent:
    ///   ID nDemographics nAttributes nTasks noneFlag   (0 no none, 1 none concept, 2 dual-response none)
    ///   nDemographics values
    ///   per task: nConcepts depth (1 choice, 2 best and worst); nConcepts rows of nAttributes level numbers;
    ///     CHO: depth answers (1-based concept, nConcepts + 1 = none), with noneFlag 2 then 1 = buy / 2 = none;
    ///     CHS: one value per concept (one more for the none when noneFlag is 1).
    /// </summary>
    public class LegacyChoiceFileReader : ICbcRespondentReader
    {
        private readonly StreamReader _reader;
        private readonly bool _allocations;
        /// <summary>
        /// Tokens of the current line not yet consumed; Next refills it when it is empty.
        /// </summary>
        private readonly Queue<string> _tokens = new Queue<string>();

        public LegacyChoiceFileReader(string file)
        {
            _reader = new StreamReader(file);
            // Only the .chs extension, in any case, switches to allocations; every other extension
            // is read as choices.
            _allocations = string.Equals(Path.GetExtension(file), ".chs", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>None flag and best/worst depth of the respondent read last.</summary>
        public int NoneFlag { get; private set; }
        /// <summary>
        /// Both are reset for every respondent, so they describe only the one returned last.
        /// </summary>
        public int MaxDepth { get; private set; }

        public CbcRespondent ReadNextRespondent()
        {
            string id = Next();
            // End of file is accepted only here, between respondents; running out later throws in
            // Num.
            if (id == null)
            {
                return null;
            }
            var r = new CbcRespondent { ID = id };
            int demographics = Int(), attributes = Int(), tasks = Int();
            NoneFlag = Int();
            MaxDepth = 1;
            r.Demographics = Enumerable.Range(0, demographics).Select(_ => Num()).ToArray();
            for (int t = 0; t < tasks; t++)
            {
                int concepts = Int(), depth = Int();
                MaxDepth = Math.Max(MaxDepth, depth);
                // Flags 1 and 2 both get an all-zero none concept at index concepts, though the
                // file lists no row for it.
                bool none = NoneFlag > 0;
                var task = new CbcRespondentTask { NumAttributes = attributes, NoneConceptIndex = none ? concepts : -1 };
                task.Concepts = new double[concepts + (none ? 1 : 0)][];
                for (int c = 0; c < task.Concepts.Length; c++)
                {
                    task.Concepts[c] = c < concepts ? Enumerable.Range(0, attributes).Select(_ => Num()).ToArray() : new double[attributes];
                }
                if (_allocations)
                {
                    // Only flag 1 adds an allocation for the none; with flag 2 the count equals
                    // the shown concepts.
                    task.Allocations = Enumerable.Range(0, concepts + (NoneFlag == 1 ? 1 : 0)).Select(_ => Num()).ToArray();
                }
                else
                {
                    // Answers are 1-based, so with 3 concepts and a none, an answer of 4 gives
                    // index 3, the none concept. An answer of 0 gives -1.
                    task.Best = Int() - 1;
                    if (depth > 1)
                    {
                        task.Worst = Int() - 1;
                    }
                    if (NoneFlag == 2)
                    {
                        // Any value other than 2 counts as buy.
                        task.DualNone = Int() == 2;
                    }
                }
                r.Tasks.Add(task);
            }
            return r;
        }

        /// <summary>Level count (highest level number) per attribute; every coding part-worth.</summary>
        public static void BuildAttributeTable(string file, out int[] levelCounts, out AttributeCodingMethod[] codings)
        {
            var levels = new List<int>();
            ForEach(file, (r, _) =>
            {
                foreach (var concept in r.Tasks.SelectMany(t => t.Concepts))
                {
                    for (int a = 0; a < concept.Length; a++)
                    {
                        // The list grows to the widest concept seen, so respondents with different
                        // attribute counts still fit.
                        if (a == levels.Count)
                        {
                            levels.Add(0);
                        }
                        levels[a] = Math.Max(levels[a], (int)concept[a]);
                    }
                }
            });
            levelCounts = levels.ToArray();
            codings = levels.Select(_ => AttributeCodingMethod.PartWorth).ToArray();
        }

        /// <summary>MaxDiff data: best/worst tasks whose concepts each show exactly one attribute (item).</summary>
        public static bool IsMaxDiffData(string file)
        {
            bool maxDiff = true, any = false;
            ForEach(file, (r, reader) =>
            {
                any |= r.TaskCount > 0;
                // MaxDepth is read inside the callback, so it belongs to this respondent. Every
                // respondent needs at least one task of depth 2, and every shown concept needs
                // exactly one nonzero level.
                maxDiff &= reader.MaxDepth == 2 && r.Tasks.All(t => t.Concepts.Where((c, i) => i != t.NoneConceptIndex).All(c => c.Count(v => v != 0) == 1));
            });
            // A file with no respondents, or none reporting a positive TaskCount, is not treated
            // as MaxDiff data.
            return any && maxDiff;
        }

        internal static void ForEach(string file, Action<CbcRespondent, LegacyChoiceFileReader> action)
        {
            using (var reader = new LegacyChoiceFileReader(file))
            {
                for (var r = reader.ReadNextRespondent(); r != null; r = reader.ReadNextRespondent())
                {
                    action(r, reader);
                }
            }
        }

        /// <summary>The "#demographic" header lines as (categories, label).</summary>
        public static List<Tuple<int, string>> ReadDemographicHeader(string file)
        {
            var list = new List<Tuple<int, string>>();
            foreach (var line in File.ReadLines(file).Where(l => l.StartsWith("#demographic ")))
            {
                // 13 is the length of "#demographic ". The rest splits at its first space, so
                // "#demographic 3 Age group" gives (3, "Age group").
                var parts = line.Substring(13).Trim().Split(new[] { ' ' }, 2);
                list.Add(Tuple.Create(int.Parse(parts[0], CultureInfo.InvariantCulture), parts.Length > 1 ? parts[1].Trim() : string.Empty));
            }
            return list;
        }

        private string Next()
        {
            while (_tokens.Count == 0)
            {
                var line = _reader.ReadLine();
                if (line == null)
                {
                    return null;
                }
                if (!line.StartsWith("#"))
                {
                    // A null separator splits on any whitespace. Lines starting with '#' add no
                    // tokens, and blank lines are read past by the loop.
                    foreach (var token in line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                    {
                        _tokens.Enqueue(token);
                    }
                }
            }
            return _tokens.Dequeue();
        }

        private double Num()
        {
            var token = Next() ?? throw new InvalidDataException("The choice file ends in the middle of a respondent.");
            return double.Parse(token, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The cast truncates, so a token such as 2.7 reads as 2.
        /// </summary>
        private int Int() => (int)Num();

        public void Dispose() => _reader.Dispose();
    }
}
