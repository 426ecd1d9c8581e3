/*
 * Passes the engine's status callbacks to an IStatus; with a null IStatus, messages are dropped
 * and cancellation is never reported.
 */
using CoCbcHbEngine = Interop.Analysis.Cbc.Hb.Engine.CoCbcHbEngine;
using BRASATEC.Desktop.Legacy.Progress;

namespace BRASATEC.Desktop.Data.Cbc.Hb.Project
{
    internal class CBCHBStatusHelper : CoCbcHbEngine.ICBCHBStatus
    {
        private readonly IStatus _status;

        public CBCHBStatusHelper(IStatus status)
        {
            _status = status;
        }

        public void SetStatusMessage(string bstrMsg)
        {
            _status?.SetMessage(bstrMsg);
        }

        public bool CheckForCancel()
        {
            return _status?.CheckForCancel() ?? false;
        }
    }
}
