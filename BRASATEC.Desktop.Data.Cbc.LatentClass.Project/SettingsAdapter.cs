/*
 * Presents an ILClassProject through ICbcLatentClassSettings so the latent class engine can read
 * it. Every property reads the project again on each access, so later changes to the project show
 * in later reads. Constraints is rebuilt on every get into a new list of CbcConstraint, in index
 * order.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Analysis.Cbc.LatentClass;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project
{
    /// <summary>The project's estimation settings as the latent class engine reads them.</summary>
    public class SettingsAdapter : ICbcLatentClassSettings
    {
        private readonly ILClassProject _project;

        public SettingsAdapter(ILClassProject project)
        {
            _project = project;
        }

        public IAttributeModel Attributes => _project.AttributeInfo;
        public int MinGroups => _project.MinGroups;
        public int MaxGroups => _project.MaxGroups;
        public int NumReplications => _project.NumReplications;
        public int MaxIterations => _project.MaxIterations;
        public double ConvergenceLimit => _project.ConvergenceLimit;
        public double TaskWeight => _project.TaskWeight;
        public bool UseScaleConstraints => _project.UseScaleConstraints;
        public bool TabulateSolutions => _project.TabulateSolutions;
        public bool DisplayRescaledUtils => _project.DisplayRescaledUtils;
        public int RandomSeed => _project.RandomSeed;

        /// <summary>The project's constraints when they are used, else none.</summary>
        public IList<CbcConstraint> Constraints
        {
            get
            {
                var info = _project.ConstraintInfo;
                // With UseConstraints off, an empty array is returned whatever ConstraintInfo
                // holds. Because it is an array, adding to it through IList throws.
                if (!_project.UseConstraints)
                    return new CbcConstraint[0];
                // Indices run from 0 to ConstraintCount - 1. A count of 3 gives constraints 0, 1
                // and 2 in that order, and a count of 0 gives an empty list.
                return Enumerable.Range(0, info.ConstraintCount).Select(i =>
                {
                    var c = new CbcConstraint { Type = info.GetConstraintType(i) };
                    // The out variables a and comparator are declared in the Level and Linear
                    // sections but are scoped to the whole switch, so later sections assign them
                    // again. Any type other than Level or Linear is read as a two-attribute linear
                    // constraint.
                    switch (c.Type)
                    {
                        case CbcConstraintType.Level:
                            info.GetLevelConstraint(i, out int a, out int l1, out int l2);
                            c.Attribute = a;
                            c.Level1 = l1;
                            c.Level2 = l2;
                            break;
                        case CbcConstraintType.Linear:
                            info.GetLinearZeroConstraint(i, out a, out var comparator);
                            c.Attribute = a;
                            c.Comparator = comparator;
                            break;
                        default:
                            info.GetTwoLinearsConstraint(i, out a, out comparator, out int a2);
                            c.Attribute = a;
                            c.Comparator = comparator;
                            c.Attribute2 = a2;
                            break;
                    }
                    return c;
                }).ToList();
            }
        }
    }
}
