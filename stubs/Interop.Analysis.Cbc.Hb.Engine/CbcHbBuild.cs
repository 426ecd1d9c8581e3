// Stands in for the CBC/HB estimation engine COM server (CoCbcHbEngine): reading the build file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace Interop.Analysis.Cbc.Hb.Engine.CoCbcHbEngine
{
    /// <summary>
    /// A build file as the program's build writer lays it out: header, settings record, attribute
    /// table, parameter labels and the respondents' coded choice sets. Also maps the coded
    /// parameters to one utility per level (the layout of the utilities file).
    /// </summary>
    internal class CbcHbBuild
    {
        public class Respondent
        {
            public string ID;
            public double[] Covariates;
            public List<(double Weight, double[][] X, double[] Y)> Sets = new List<(double, double[][], double[])>();
        }

        public readonly CbcHbSettings Settings;
        public readonly int Coding;
        public readonly (string Label, int Levels, AttributeCodingMethod Coding, (string Label, double Value)[] Level)[] Attributes;
        public readonly (int A1, int A2)[] Interactions;
        public readonly string[] Labels;
        public readonly bool HasNone;
        public readonly List<Respondent> Respondents = new List<Respondent>();

        public CbcHbBuild(string file)
        {
            using (var r = new BinaryReader(File.OpenRead(file), Encoding.UTF8))
            {
                if (r.ReadInt32() != 0x46434243 || r.ReadInt32() != 1)
                    throw new InvalidDataException("The file is not a CBC build file.");
                int count = r.ReadInt32();
                var settings = r.ReadBytes(r.ReadInt32());
                Coding = r.ReadInt32();
                r.ReadInt32();
                r.ReadInt32();
                r.ReadInt32();
                r.ReadBoolean();
                Settings = new CbcHbSettings(settings, Coding == 0 || Coding == 1);
                Attributes = Enumerable.Range(0, r.ReadInt32()).Select(_ => (r.ReadString(), r.ReadInt32(), (AttributeCodingMethod)r.ReadInt32()))
                    .Select(a => (a.Item1, a.Item2, a.Item3, Enumerable.Range(0, a.Item2).Select(__ => (r.ReadString(), r.ReadDouble())).ToArray())).ToArray();
                Interactions = Enumerable.Range(0, r.ReadInt32()).Select(_ => (r.ReadInt32(), r.ReadInt32())).ToArray();
                Labels = Enumerable.Range(0, r.ReadInt32()).Select(_ => r.ReadString()).ToArray();
                HasNone = r.ReadBoolean();
                for (int i = 0; i < count; i++)
                {
                    var respondent = new Respondent { ID = r.ReadString() };
                    r.ReadDouble();
                    respondent.Covariates = Enumerable.Range(0, r.ReadInt32()).Select(_ => r.ReadDouble()).ToArray();
                    for (int s = r.ReadInt32(); s > 0; s--)
                    {
                        byte kind = r.ReadByte();
                        r.ReadInt32();
                        double weight = r.ReadDouble() * (kind == 3 ? Settings.TaskWeight : 1.0);
                        int concepts = r.ReadInt32();
                        var x = new double[concepts][];
                        var y = new double[concepts];
                        for (int c = 0; c < concepts; c++)
                        {
                            x[c] = Enumerable.Range(0, Labels.Length).Select(_ => r.ReadDouble()).ToArray();
                            y[c] = r.ReadDouble();
                        }
                        respondent.Sets.Add((weight, x, y));
                    }
                    Respondents.Add(respondent);
                }
            }
        }

        public bool IsCategorical(int a) => Attributes[a].Coding == AttributeCodingMethod.Effects
            || Attributes[a].Coding == AttributeCodingMethod.Dummy || Attributes[a].Coding == AttributeCodingMethod.NoneIncluded;

        private int Columns(int a) => Attributes[a].Coding == AttributeCodingMethod.Exclude ? 0
            : IsCategorical(a) ? Attributes[a].Levels - (Attributes[a].Coding == AttributeCodingMethod.NoneIncluded ? 0 : 1) : 1;

        /// <summary>Coded columns of each level of an attribute (one entry, [1], for a value-coded attribute).</summary>
        private double[][] LevelCodes(int a)
        {
            int k = Attributes[a].Levels, n = Columns(a);
            if (!IsCategorical(a))
                return n == 0 ? new double[0][] : new[] { new[] { 1.0 } };
            return Enumerable.Range(0, k).Select(j =>
            {
                var v = new double[n];
                switch (Attributes[a].Coding)
                {
                    case AttributeCodingMethod.Effects:
                        if (j < k - 1) v[j] = 1;
                        else if (Coding != 0) for (int c = 0; c < n; c++) v[c] = -1;
                        break;
                    case AttributeCodingMethod.Dummy:
                        if (j > 0) v[j - 1] = 1;
                        break;
                    default:
                        v[j] = 1;
                        break;
                }
                return v;
            }).ToArray();
        }

        /// <summary>
        /// One row per utility of the utilities file: each level of a part-worth attribute, one
        /// coefficient per value-coded attribute, the interaction terms, then the none; each row maps
        /// the coded parameters to that utility.
        /// </summary>
        public List<(string Label, double[] Map)> Expansion()
        {
            int p = Labels.Length, offset = 0;
            var rows = new List<(string, double[])>();
            void Add(string label, int at, double[] code)
            {
                var map = new double[p];
                Array.Copy(code, 0, map, at, code.Length);
                rows.Add((label, map));
            }
            string Name(int a, int j) => IsCategorical(a) ? $"{Attributes[a].Label}: {Attributes[a].Level[j].Label}" : Attributes[a].Label;
            for (int a = 0; a < Attributes.Length; a++)
            {
                var codes = LevelCodes(a);
                for (int j = 0; j < codes.Length; j++)
                    Add(Name(a, j), offset, codes[j]);
                offset += Columns(a);
            }
            foreach (var (a1, a2) in Interactions)
            {
                var c1 = LevelCodes(a1);
                var c2 = LevelCodes(a2);
                for (int j = 0; j < c1.Length; j++)
                    for (int k = 0; k < c2.Length; k++)
                        Add(Name(a1, j) + " x " + Name(a2, k), offset, c1[j].SelectMany(v1 => c2[k].Select(v2 => v1 * v2)).ToArray());
                offset += Columns(a1) * Columns(a2);
            }
            if (HasNone)
                Add("None", p - 1, new[] { 1.0 });
            return rows;
        }

        /// <summary>Each constraint as a row g with g·beta &gt;= 0 when the constraint holds.</summary>
        public List<double[]> ConstraintRows()
        {
            var rows = new List<double[]>();
            var offsets = Enumerable.Range(0, Attributes.Length).Select(a => Enumerable.Range(0, a).Sum(Columns)).ToArray();
            double[] Unit(int a, double sign)
            {
                var g = new double[Labels.Length];
                if (Columns(a) > 0) g[offsets[a]] = sign;
                return g;
            }
            foreach (var c in Settings.Constraints)
            {
                double sign = c.Comparator == CbcConstraintComparator.GreaterThan ? 1 : -1;
                if (c.Type == CbcConstraintType.Level && IsCategorical(c.Attribute))
                {
                    var codes = LevelCodes(c.Attribute);
                    var g = new double[Labels.Length];
                    for (int i = 0; i < codes[0].Length; i++)
                        g[offsets[c.Attribute] + i] = codes[c.Level1][i] - codes[c.Level2][i];
                    rows.Add(g);
                }
                else if (c.Type == CbcConstraintType.Linear)
                    rows.Add(Unit(c.Attribute, sign));
                else if (c.Type == CbcConstraintType.Linear2)
                    rows.Add(Unit(c.Attribute, sign).Zip(Unit(c.Attribute2, -sign), (u, v) => u + v).ToArray());
            }
            return rows;
        }
    }
}
