/*
 * Picks the prior covariance matrix for an HB project. When the project says to use a stored
 * matrix, that matrix is returned as a jagged array. Otherwise one is generated from PriorVariance
 * and the attribute model: the effects generator is used for effects coding and the dummy
 * generator for any other coding.
 */
using BRASATEC.Extensions.Core;


namespace BRASATEC.Desktop.Data.Cbc.Hb.Project
{
    public static class PriorCovarianceMatrixExtensions
    {
        public static double[][] GetPriorCovarianceMatrix(
            this ICBCHBProject project
            )
        {
            if (project.UsePriorCovarianceMatrix)
            {
                return project.PriorCovarianceMatrixInfo.GetPriorCovarianceMatrix().ToJaggedMatrix();
            }

            if (project.VariableCoding == BRASATEC.Data.VariableCoding.Abstractions.VariableCodingMethod.Effects)
            {
                // The None term is included only when None estimation is requested and the data's
                // None option is on.
                return BRASATEC.Analysis.Hb.CovarianceMatrix.Conjoint.ConjointPriorCovarianceMatrixGenerator.Effects(
                    project.PriorVariance,
                    project.AttributeModel,
                    project.EstimateNone && project.DataInfo.GetNoneOption() == BRASATEC.Data.Cbc.Abstractions.CbcChoiceTaskNoneOption.NoneOn
                );
            }
            else
            {
                return BRASATEC.Analysis.Hb.CovarianceMatrix.Conjoint.ConjointPriorCovarianceMatrixGenerator.Dummy(
                    project.PriorVariance,
                    project.AttributeModel,
                    project.EstimateNone && project.DataInfo.GetNoneOption() == BRASATEC.Data.Cbc.Abstractions.CbcChoiceTaskNoneOption.NoneOn
                );
            }
        }
    }
}
