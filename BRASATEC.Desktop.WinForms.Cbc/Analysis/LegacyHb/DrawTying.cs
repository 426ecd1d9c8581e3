using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Data.Cbc.Constraints;
using BRASATEC.Files.Readers.Csv;
using BRASATEC.Files.Writers.Csv;

namespace BRASATEC.Desktop.Analysis.LegacyHb;

/// <summary>
/// Imposes utility constraints on estimated draws after estimation by tying: where a constraint is violated the
/// two utilities it compares are set to their mean (a linear coefficient of the wrong sign is set to 0).
/// Utilities are "expanded": every level of a categorical attribute, one value per other attribute, every level
/// pair of an interaction, then the none. Coded draws are expanded first: effects coding gives the last level
/// minus the sum of the others (0 under dummy variable coding), dummy-coded attributes give the first level 0.
/// </summary>
public class DrawTying
{
    private readonly IAttributeModel _model;
    private readonly IConstraintInfo _constraints;
    private readonly int[] _start;
    private readonly int[] _column;
    private readonly int _mainColumns;

    public DrawTying(IAttributeModel model, bool includeNone, IConstraintInfo constraints)
    {
        _model = model;
        _constraints = constraints;
        _start = new int[model.Count];
        _column = new int[model.Count];
        var labels = new List<string>();
        int column = 0;
        for (int a = 0; a < model.Count; a++)
        {
            _start[a] = labels.Count;
            labels.AddRange(Names(a));
            _column[a] = column;
            column += Columns(a);
        }
        _mainColumns = column;
        foreach (var i in model.Interactions)
        {
            labels.AddRange(Names(i.Attribute1).SelectMany(n1 => Names(i.Attribute2).Select(n2 => n1 + " x " + n2)));
            column += Columns(i.Attribute1) * Columns(i.Attribute2);
        }
        if (includeNone)
            labels.Add("None");
        Labels = labels.ToArray();
        CodedCount = column + (includeNone ? 1 : 0);
        TieCounts = new int[constraints.ConstraintCount];
    }

    /// <summary>Labels of the expanded utilities.</summary>
    public string[] Labels { get; }

    /// <summary>Number of coded parameters (part-worth attributes k - 1 columns).</summary>
    public int CodedCount { get; }

    /// <summary>Per constraint, how many times it tied utilities.</summary>
    public int[] TieCounts { get; }

    /// <summary>Utility vectors read and, of them, those tying changed.</summary>
    public int Rows { get; private set; }
    public int TiedRows { get; private set; }

    /// <summary>
    /// Ties each record of a CSV file (header row) whose last columns hold the expanded or (<paramref name="coded"/>)
    /// the coded utilities; the leading columns (respondent, draw, ...) are copied. Writes the leading columns and
    /// the expanded utilities.
    /// </summary>
    public void TieCsvFile(string input, string output, CultureInfo culture, bool coded, bool dummyCoding)
    {
        using var reader = new CsvFileReader(input, true, culture);
        using var writer = new CsvFileWriter(output, culture);
        int count = reader.ColumnLabels.Length, columns = coded ? CodedCount : Labels.Length;
        if (count < columns)
            throw new InvalidDataException($"The file has {count} columns; the attributes need {columns} utility columns.");
        writer.WriteRecord(reader.ColumnLabels.Take(count - columns).Concat(Labels));
        for (var row = reader.ReadRecord(); row != null; row = reader.ReadRecord())
        {
            if (row.Length == count)
            {
                var u = Parse(row.Skip(count - columns), culture);
                writer.WriteRecord(row.Take(count - columns).Concat(Format(coded ? Expand(u, dummyCoding) : u, culture)));
            }
        }
    }

    /// <summary>
    /// Ties the draws of a Stan output CSV ('#' comment lines; columns beta.r.k or beta[r,k] for respondent r,
    /// coded parameter k). Writes Draw, Respondent and the expanded utilities per draw and respondent.
    /// </summary>
    public void TieStanFile(string input, string output, CultureInfo culture, bool dummyCoding)
    {
        var lines = File.ReadLines(input).Where(l => l.Length > 0 && !l.StartsWith("#"));
        string[] header = null;
        var betas = new SortedDictionary<int, SortedDictionary<int, int>>();
        int draw = 0;
        using var writer = new CsvFileWriter(output, culture);
        foreach (var line in lines)
        {
            var fields = line.Split(',');
            if (header == null)
            {
                header = fields;
                for (int i = 0; i < fields.Length; i++)
                {
                    var m = Regex.Match(fields[i].Trim('"'), @"^beta[.\[](\d+)[.,](\d+)\]?$");
                    if (m.Success)
                    {
                        int r = int.Parse(m.Groups[1].Value), k = int.Parse(m.Groups[2].Value);
                        (betas.TryGetValue(r, out var ks) ? ks : betas[r] = new SortedDictionary<int, int>())[k] = i;
                    }
                }
                if (betas.Count == 0 || betas.Values.Any(k => k.Count != CodedCount))
                    throw new InvalidDataException($"The file has no beta columns with {CodedCount} coded parameters per respondent.");
                writer.WriteRecord(new[] { "Draw", "Respondent" }.Concat(Labels));
                continue;
            }
            draw++;
            foreach (var r in betas)
            {
                var u = Parse(r.Value.Values.Select(i => fields[i]), CultureInfo.InvariantCulture);
                writer.WriteRecord(new[] { draw.ToString(culture), r.Key.ToString(culture) }.Concat(Format(Expand(u, dummyCoding), culture)));
            }
        }
    }

    private double[] Parse(IEnumerable<string> fields, CultureInfo culture) => fields.Select(f => double.Parse(f, NumberStyles.Float, culture)).ToArray();

    private IEnumerable<string> Format(double[] u, CultureInfo culture)
    {
        Rows++;
        TiedRows += Tie(u) ? 1 : 0;
        return u.Select(v => v.ToString("R", culture));
    }

    private AttributeCodingMethod Coding(int a) => _model.AttributeCodingMethods[a];

    private bool IsCategorical(int a) => Coding(a) == AttributeCodingMethod.Effects || Coding(a) == AttributeCodingMethod.Dummy || Coding(a) == AttributeCodingMethod.NoneIncluded;

    private int Columns(int a) => Coding(a) == AttributeCodingMethod.Exclude ? 0 : IsCategorical(a) ? _model[a].Count - (Coding(a) == AttributeCodingMethod.NoneIncluded ? 0 : 1) : 1;

    private IEnumerable<string> Names(int a) =>
        Coding(a) == AttributeCodingMethod.Exclude ? new string[0] : IsCategorical(a) ? _model[a].Levels.Select(l => $"{_model[a].Label}: {l.Label}") : new[] { _model[a].Label };

    /// <summary>The coded columns of each level of attribute <paramref name="a"/> ([1] for a value-coded attribute).</summary>
    private double[][] LevelCodes(int a, bool dummyCoding)
    {
        int k = _model[a].Count, n = Columns(a);
        if (!IsCategorical(a))
            return n == 0 ? new double[0][] : new[] { new[] { 1.0 } };
        return Enumerable.Range(0, k).Select(j =>
        {
            var v = new double[n];
            if (Coding(a) == AttributeCodingMethod.Dummy)
            {
                if (j > 0) v[j - 1] = 1;
            }
            else if (j < n)
                v[j] = 1;
            else if (!dummyCoding)
                for (int c = 0; c < n; c++) v[c] = -1;
            return v;
        }).ToArray();
    }

    /// <summary>Expands coded utilities (see the class remarks).</summary>
    public double[] Expand(double[] coded, bool dummyCoding)
    {
        var expanded = new List<double>(Labels.Length);
        var codes = Enumerable.Range(0, _model.Count).Select(a => LevelCodes(a, dummyCoding)).ToArray();
        double Dot(double[] code, int at) => code.Select((v, c) => v * coded[at + c]).Sum();
        for (int a = 0; a < _model.Count; a++)
            expanded.AddRange(codes[a].Select(code => Dot(code, _column[a])));
        int column = _mainColumns;
        foreach (var i in _model.Interactions)
        {
            foreach (var c1 in codes[i.Attribute1])
                expanded.AddRange(codes[i.Attribute2].Select(c2 => Dot(c1.SelectMany(v1 => c2.Select(v2 => v1 * v2)).ToArray(), column)));
            column += Columns(i.Attribute1) * Columns(i.Attribute2);
        }
        expanded.AddRange(coded.Skip(column));
        return expanded.ToArray();
    }

    /// <summary>Ties <paramref name="u"/> (expanded) in place until no constraint is violated; true when it changed.</summary>
    public bool Tie(double[] u)
    {
        bool changed = false;
        for (int pass = 0; pass < 100; pass++)
        {
            bool any = false;
            for (int i = 0; i < _constraints.ConstraintCount; i++)
            {
                if (TieOne(i, u))
                {
                    TieCounts[i]++;
                    any = true;
                }
            }
            if (!any)
                break;
            changed = true;
        }
        return changed;
    }

    private bool TieOne(int i, double[] u)
    {
        switch (_constraints.GetConstraintType(i))
        {
            case CbcConstraintType.Level:
                _constraints.GetLevelConstraint(i, out int a, out int l1, out int l2);
                return Order(u, _start[a] + l1, _start[a] + l2, CbcConstraintComparator.GreaterThan);
            case CbcConstraintType.Linear:
                _constraints.GetLinearZeroConstraint(i, out a, out var comparator);
                int p = _start[a];
                if (comparator == CbcConstraintComparator.GreaterThan ? u[p] >= 0 : u[p] <= 0)
                    return false;
                u[p] = 0;
                return true;
            default:
                _constraints.GetTwoLinearsConstraint(i, out a, out comparator, out int a2);
                return Order(u, _start[a], _start[a2], comparator);
        }
    }

    /// <summary>Ties u[p] and u[q] when u[p] is not <paramref name="comparator"/> u[q].</summary>
    private static bool Order(double[] u, int p, int q, CbcConstraintComparator comparator)
    {
        if (comparator == CbcConstraintComparator.GreaterThan ? u[p] >= u[q] : u[p] <= u[q])
            return false;
        u[p] = u[q] = (u[p] + u[q]) / 2;
        return true;
    }
}
