/*
 * Combines the general project contract, error queries, estimation settings, legacy export,
 * application settings and dirty events into one latent class project interface. It adds access to
 * the event aggregator, choice data, demographics, task list, attribute model, constraints,
 * respondent filter and respondent weights.
 */
using Prism.Events;

using BRASATEC.Desktop.Application.Abstractions;

using BRASATEC.Desktop.Legacy.Demographics;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;
using BRASATEC.Desktop.Data.Cbc.Constraints;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Desktop.Data.RespondentFilterInfo;
using BRASATEC.Desktop.Data.RespondentWeightInfo;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project
{
    public interface ILClassProject : IProject, ISupportErrorQueries,
                                        IEstimationSettings,
                                        IExportLegacyFiles,
                                        IRequireApplicationSettings, 
                                        ISupportDirtyEvents
    {
        IEventAggregator EventAggregator { get; }
        void UIInitialize(bool bInitialize);

        void BuildAttributesFromDataFile();

        ICBCData DataInfo { get; }
        IDemographicData DemographicData { get; }
        ICbcChoiceTaskListItemList TaskListInfo { get; }
        IAttributeModel AttributeInfo { get; }
        IConstraintInfo ConstraintInfo { get; }
        IRespondentFilterInfo RespondentFilterInfo { get; }
        IRespondentWeightInfo RespondentWeightInfo { get; }
    }
}
