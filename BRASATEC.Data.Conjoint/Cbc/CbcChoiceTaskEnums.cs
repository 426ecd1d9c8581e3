namespace BRASATEC.Data.Cbc.Abstractions
{
    /// <summary>Whether choice tasks offer a none alternative. Folders name the same options differently, hence the aliases.</summary>
    public enum CbcChoiceTaskNoneOption
    {
        NoNone = 0,
        NotPresent = NoNone,
        NoneOff = NoNone,
        NoneOptionNotPresent = NoNone,
        DoNotIncludeNoneAsAnOption = NoNone,
        None = NoNone,
        /// <summary>The none is one more concept of the task.</summary>
        NoneOn = 1,
        Present = NoneOn,
        /// <summary>After the choice, a second question asks whether the chosen concept would really be bought.</summary>
        DualResponseNone = 2,
        DualResponse = DualResponseNone
    }

    /// <summary>What a respondent answers per task.</summary>
    public enum CbcChoiceTaskResponseType
    {
        /// <summary>One chosen concept.</summary>
        PerTask = 0,
        /// <summary>A value per concept (allocation, probability).</summary>
        PerConcept = 1,
        Probabilistic = PerConcept,
        /// <summary>A value per concept of the task context, read like <see cref="PerConcept"/>.</summary>
        PerContext = 2,
        /// <summary>A best and a worst concept.</summary>
        BestWorst = 3,
        BestAndWorst = BestWorst
    }

    public enum CbcChoiceTaskType
    {
        Random,
        Fixed
    }
}
