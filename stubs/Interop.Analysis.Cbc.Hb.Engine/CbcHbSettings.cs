// Stands in for the CBC/HB estimation engine COM server (CoCbcHbEngine): the engine settings record.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BRASATEC.Analysis.Cbc.Constraints;

namespace Interop.Analysis.Cbc.Hb.Engine.CoCbcHbEngine
{
    /// <summary>
    /// The settings the program compiles into the build file (BinaryWriter layout, field by field):
    /// magic, version, title, output base name, iterations, draws, task weight, constraints, coding,
    /// prior, acceptance target, seed, silence, output file flags, culture, graph data and the alpha block.
    /// </summary>
    internal class CbcHbSettings
    {
        /// <summary>The output file keys, in the order of their flags.</summary>
        private static readonly string[] FileKeys = { "HBU", "CSV", "STD", "LAY", "ALP", "BET", "COV", "SUM", "PRC", "LOG", "RES" };

        public string Title, OutputBase;
        public int BurnIn, SavedDraws, SkipDraws, SkipGraph, SkipLog, PriorDf, Seed, Lcid;
        public bool SaveDraws, EstimateNone, Silent;
        public double TaskWeight, PriorVariance, TargetAcceptance;
        public readonly List<CbcConstraint> Constraints = new List<CbcConstraint>();
        public double[,] PriorCovariance, AlphaVariances;
        public double[] AlphaMeans;
        public string[] CovariateLabels;
        public short GraphData;
        public readonly Dictionary<string, bool> Files = new Dictionary<string, bool>();

        /// <param name="codingWritten">Whether the record holds the coding field (dummy or effects coding).</param>
        public CbcHbSettings(byte[] record, bool codingWritten)
        {
            var r = new BinaryReader(new MemoryStream(record), Encoding.UTF8);
            if (record.Length < 8 || r.ReadUInt32() != 0xE1E1E1E1 || r.ReadInt32() >> 16 != 5)
                throw new InvalidDataException("The build file holds no engine settings of version 5.");
            Title = r.ReadString();
            OutputBase = r.ReadString();
            BurnIn = r.ReadInt32();
            SavedDraws = r.ReadInt32();
            SkipDraws = Math.Max(1, r.ReadInt32());
            SkipGraph = Math.Max(1, r.ReadInt32());
            SkipLog = Math.Max(1, r.ReadInt32());
            SaveDraws = r.ReadBoolean();
            TaskWeight = r.ReadDouble();
            EstimateNone = r.ReadBoolean();
            for (int i = r.ReadInt16(); i > 0; i--)
            {
                var type = (CbcConstraintType)r.ReadInt16();
                var c = new CbcConstraint { Type = type, Attribute = r.ReadInt16() };
                if (type == CbcConstraintType.Level)
                {
                    c.Level1 = r.ReadInt16();
                    c.Level2 = r.ReadInt16();
                }
                else
                {
                    c.Comparator = (CbcConstraintComparator)r.ReadInt16();
                    if (type == CbcConstraintType.Linear2)
                        c.Attribute2 = r.ReadInt16();
                }
                Constraints.Add(c);
            }
            if (codingWritten)
                r.ReadInt16();
            PriorDf = r.ReadInt32();
            PriorVariance = r.ReadDouble();
            if (r.ReadBoolean())
                PriorCovariance = ReadMatrix(r, r.ReadInt32());
            TargetAcceptance = r.ReadDouble();
            Seed = r.ReadInt32();
            Silent = r.ReadBoolean();
            foreach (var key in FileKeys)
                Files[key] = r.ReadBoolean();
            Lcid = r.ReadInt32();
            r.ReadInt16();
            GraphData = r.ReadInt16();
            if (r.ReadBoolean())
                CovariateLabels = Enumerable.Range(0, r.ReadInt32()).Select(_ => r.ReadString()).ToArray();
            if (r.ReadBoolean())
            {
                int n = r.ReadInt32();
                AlphaMeans = Enumerable.Range(0, n).Select(_ => r.ReadDouble()).ToArray();
                AlphaVariances = ReadMatrix(r, n);
            }
        }

        private static double[,] ReadMatrix(BinaryReader r, int n)
        {
            var m = new double[n, n];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < n; j++)
                    m[i, j] = r.ReadDouble();
            return m;
        }
    }
}
