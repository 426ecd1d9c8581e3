/*
 * Reads the respondent, variable, covariate and iteration counts from the first line of an HB
 * restart file.
 */
using System;
using System.IO;

namespace BRASATEC.Desktop.Data.Cbc.Hb.Project
{
    internal static class RestartFile
    {
        // =======================================================================
        // Purpose: Read the number of respondents, variables, covariates and
        //          iterations from the restart file
        // =======================================================================
        public static bool Read(string fileName, ref int respondentCount,
                                ref int variableCount, ref int covariateCount,
                                ref int iterationCount)
        {
            using (StreamReader rdr = new StreamReader(fileName))
            {
                // Obtain the number of respondents, variables and covariates from the space
                // separated first line
                string[] tokens = rdr.ReadLine().Split();

                // Four fields return false and leave every ref argument untouched. Five fields are
                // parsed in order as respondents, variables, covariates and iterations, e.g. "500
                // 12 3 20000 x" gives 500, 12, 3, 20000 and returns true; the fifth field is never
                // read.
                if (tokens.Length == 4)
                {
                    // No covariates
                    return false;
                }
                // Split() with no arguments keeps empty entries, so a double space raises the
                // token count and can land here.
                if (tokens.Length != 5)
                {
                    throw new Exception("The restart file does not contain enough information and may be corrupt.");
                }

                try
                {
                    respondentCount = int.Parse(tokens[0]);
                    variableCount = int.Parse(tokens[1]);
                    covariateCount = int.Parse(tokens[2]);
                    iterationCount = int.Parse(tokens[3]);
                }
                catch
                {
                    throw new Exception("The restart file may be corrupt.");
                }
            }

            return true;
        }
    }
}
