/*
 * Reads a binary build file in two stages. The constructor checks the header, keeps the respondent
 * count, coding method, parameter labels and none flag, and skips every other header field so that
 * the reader is left at the first respondent record. Respondents are read later, on the first
 * access to Respondents, from that same position. The stream must therefore stay open until then.
 * While reading, each choice set whose kind byte is 3 has its stored weight multiplied by the
 * settings' TaskWeight.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BRASATEC.Data.VariableCoding.Abstractions;

namespace BRASATEC.Analysis.Cbc.LatentClass
{
    /// <summary>
    /// Reads a CBC build file (layout: CbcBuildFileWriter). Allocation sets are given the task
    /// weight of the settings.
    /// </summary>
    public class CbcLatentClassBuildFileDataProvider : IDisposable
    {
        /// <summary>
        /// Expected as the first int of the file; the second int must be the format version 1.
        /// </summary>
        private const int Magic = 0x46434243;
        private readonly BinaryReader _reader;
        private readonly ICbcLatentClassSettings _settings;
        private List<CbcLatentClassRespondent> _respondents;

        public CbcLatentClassBuildFileDataProvider(string buildFile, ICbcLatentClassSettings settings)
        {
            _settings = settings;
            _reader = new BinaryReader(File.OpenRead(buildFile), Encoding.UTF8);
            // The || short-circuits, so the version is only read when the magic number matches; a
            // mismatch in either throws.
            if (_reader.ReadInt32() != Magic || _reader.ReadInt32() != 1)
                throw new InvalidDataException("The build file is not valid.");
            RespondentCount = _reader.ReadInt32();
            // Skips a length-prefixed block: an int byte count followed by that many bytes.
            _reader.ReadBytes(_reader.ReadInt32());
            Coding = (VariableCodingMethod)_reader.ReadInt32();
            // Skips a fixed 13 bytes.
            _reader.ReadBytes(3 * 4 + 1);
            int attributes = _reader.ReadInt32();
            // The attribute table is read only to advance the stream: per attribute a string, a
            // level count and an int, then a string and a double per level.
            for (int a = 0; a < attributes; a++)
            {
                _reader.ReadString();
                int levels = _reader.ReadInt32();
                _reader.ReadInt32();
                for (int l = 0; l < levels; l++)
                {
                    _reader.ReadString();
                    _reader.ReadDouble();
                }
            }
            int interactions = _reader.ReadInt32();
            // Each interaction takes 8 bytes, none of which are kept.
            _reader.ReadBytes(interactions * 8);
            ParameterLabels = new string[_reader.ReadInt32()];
            for (int p = 0; p < ParameterLabels.Length; p++)
                ParameterLabels[p] = _reader.ReadString();
            // Every read must follow the writer's layout in order, because one misread field
            // shifts everything after it, including the respondent records.
            HasNone = _reader.ReadBoolean();
        }

        public int RespondentCount { get; }
        public VariableCodingMethod Coding { get; }
        public string[] ParameterLabels { get; }
        /// <summary>The last parameter is the none.</summary>
        public bool HasNone { get; }

        /// <summary>The respondents, read on first use.</summary>
        public IList<CbcLatentClassRespondent> Respondents => _respondents ?? (_respondents = Read());

        /// <summary>
        /// Continues from where the constructor stopped; the Respondents property caches the list,
        /// so this runs at most once per provider.
        /// </summary>
        private List<CbcLatentClassRespondent> Read()
        {
            int parameters = ParameterLabels.Length;
            var list = new List<CbcLatentClassRespondent>(RespondentCount);
            for (int r = 0; r < RespondentCount; r++)
            {
                var respondent = new CbcLatentClassRespondent { ID = _reader.ReadString(), Weight = _reader.ReadDouble() };
                // Skips an int-counted block of 8-byte values stored per respondent.
                _reader.ReadBytes(_reader.ReadInt32() * 8);
                int sets = _reader.ReadInt32();
                for (int s = 0; s < sets; s++)
                {
                    byte kind = _reader.ReadByte();
                    _reader.ReadInt32();
                    // For example, a stored weight of 1.0 with TaskWeight 2 gives 2.0 when the
                    // kind is 3, and stays 1.0 for any other kind.
                    var set = new CbcLatentClassChoiceSet { Weight = _reader.ReadDouble() * (kind == 3 ? _settings.TaskWeight : 1.0) };
                    int concepts = _reader.ReadInt32();
                    set.X = new double[concepts][];
                    set.Y = new double[concepts];
                    for (int c = 0; c < concepts; c++)
                    {
                        // Each concept row holds exactly ParameterLabels.Length doubles followed
                        // by its answer, so the row width comes from the header, not from the
                        // record.
                        set.X[c] = new double[parameters];
                        for (int p = 0; p < parameters; p++)
                            set.X[c][p] = _reader.ReadDouble();
                        set.Y[c] = _reader.ReadDouble();
                    }
                    respondent.Sets.Add(set);
                }
                list.Add(respondent);
            }
            return list;
        }

        /// <summary>
        /// Closes the stream; Respondents must be read before this, because Read needs the open
        /// stream.
        /// </summary>
        public void Dispose() => _reader.Dispose();
    }
}
