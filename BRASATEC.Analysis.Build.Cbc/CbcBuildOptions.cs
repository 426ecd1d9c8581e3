using System;
using System.ComponentModel;

namespace BRASATEC.Analysis.Build.Cbc.Abstractions
{
    /// <summary>Which answers of best/worst tasks are used.</summary>
    public enum CbcBestWorstBuildOptions
    {
        [Description("Best and worst")] BestAndWorst = 0,
        [Description("Best and worst")] None = BestAndWorst,
        [Description("Best only")] BestOnly = 1,
        [Description("Worst only")] WorstOnly = 2
    }

    /// <summary>How a respondent's tasks are written to a build. Folders name the same options differently, hence the aliases.</summary>
    [Flags]
    public enum CbcBuildRespondentOptions
    {
        NormalRespondent = 0,
        /// <summary>The none is not estimated: tasks where it was chosen are dropped, and the none concept removed.</summary>
        RemoveNoneTask = 1,
        DiscardNone = RemoveNoneTask,
        /// <summary>Best answers only, each weighted 2.</summary>
        MultiplyBestBy2 = 2,
        /// <summary>Worst answers only, each weighted 2.</summary>
        MultiplyWorstBy2 = 4,
        OnlyBestResponses = 8,
        OnlyWorstResponses = 16,
        /// <summary>A rejected respondent is only reported; the build does not end with a warning.</summary>
        Continue = 32
    }
}
