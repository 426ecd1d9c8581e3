/*
 * Describes a project as the top-level object that gathers the loaded data, demographics, variable
 * and task information, an optional respondent filter, and the managers for models and utilities.
 * It also inherits error querying and dirty-event support, so callers can validate the project and
 * track its changes as a whole.
 */
using BRASATEC.Analysis.HbReg.Engine;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.HbReg.Core;
using BRASATEC.Desktop.Data.HbReg.Utilities;
using BRASATEC.Desktop.Data.RespondentFilterInfo;
using BRASATEC.Desktop.Legacy.Demographics;

namespace BRASATEC.Desktop.Data.HbReg.Project
{
    public interface IHBRegProject : IProject, ISupportErrorQueries, ISupportDirtyEvents
    {
        bool InitializingUI { get; set; }
        IData DataInfo { get; }
        IDemographicData DemographicData { get; }
        IVariableInfo VariableInfo { get; }
        ITaskListInfo TaskListInfo { get; }
        bool UseRespondentFilter { get; set; }
        IRespondentFilterInfo RespondentFilterInfo { get; }

        IModelManager ModelManager { get; }
        IUtilityManager UtilityManager { get; }

        ICovariateInfoProvider CovariateInfoProvider { get; }
    }
}
