/*
 * Groups the saved parameters of an HB regression project: notes, a UI location string, and five
 * data objects for regression data, demographics, variables, respondent filters and models.
 * CopyValues takes over another instance's members, and ConnectHooks then wires application
 * settings and one dirty-change handler into those objects.
 */
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.HbReg.Core;
using BRASATEC.Desktop.Data.RespondentFilterInfo;
using BRASATEC.Desktop.Legacy.Demographics;

namespace BRASATEC.Desktop.Data.HbReg.Project
{
    public class HBRegProjectParams_v1_0_0
    {
        public string Notes { get; set; }

        public string UILocation { get; set; }

        public HBRegData HBRegData = new();

        public Cbc.Hb.Project.DemographicData DemographicData = new();

        public VariableTable VariableTable = new();

        public RespondentFilterInfo.RespondentFilterInfo RespondentFilterList = new();

        public ModelManager ModelManager = new();

        /// <summary>
        /// Assigns all seven members from oParams, including Notes and UILocation. It does not call
        /// ConnectHooks, so call that afterwards if the new objects need settings and dirty
        /// handlers.
        /// </summary>
        public void CopyValues(HBRegProjectParams_v1_0_0 oParams)
        {
            Notes = oParams.Notes;
            HBRegData = oParams.HBRegData;
            DemographicData = oParams.DemographicData;
            VariableTable = oParams.VariableTable;
            RespondentFilterList = oParams.RespondentFilterList;
            ModelManager = oParams.ModelManager;
            UILocation = oParams.UILocation;
        }

        /// <summary>
        /// Subscribes delDirtyChanged on five members. DemographicData and RespondentFilterList are
        /// reached through ISupportDirtyEvents casts.
        /// </summary>
        public void ConnectHooks(IApplicationSettings appSettings, DirtyEventHandler delDirtyChanged)
        {
            HBRegData.ApplicationSettings = appSettings;
            DemographicData.ApplicationSettings = appSettings;

            HBRegData.DirtyChanged += delDirtyChanged;
            ((ISupportDirtyEvents)DemographicData).DirtyChanged += delDirtyChanged;

            VariableTable.DirtyChanged += delDirtyChanged;

            ((ISupportDirtyEvents)RespondentFilterList).DirtyChanged += delDirtyChanged;

            ModelManager.DirtyChanged += delDirtyChanged;
        }
    }
}
