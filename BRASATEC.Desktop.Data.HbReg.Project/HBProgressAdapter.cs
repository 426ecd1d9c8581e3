/*
 * Lets callers of IProgressMeter report to an IHBProgress: cancel checks pass through, position
 * calls forward only their message as status text, and the remaining calls do nothing.
 */
using BRASATEC.Analysis.HbReg.Engine;
using BRASATEC.Desktop.Legacy.Progress;

namespace BRASATEC.Desktop.Data.HbReg.Project
{
    public class HBProgressAdapter : IProgressMeter
    {
        private IHBProgress _progress; 

        public HBProgressAdapter(IHBProgress progress)
        {
            _progress = progress; 
        }

        #region IProgressMeter Members

        void IProgressMeter.Begin()
        {
         
        }

        bool IProgressMeter.CheckForCancel()
        {
            // Cancellation is decided entirely by the wrapped progress object.
            return _progress.CheckForCancel(); 
        }

        bool IProgressMeter.EnableCancel(bool bEnable)
        {
            // Always reports success; the flag is ignored and never reaches the wrapped object.
            return true; 
        }

        void IProgressMeter.EnableVisualProgress(bool bEnable)
        {
            
        }

        void IProgressMeter.IncrementPosition(string strMsg)
        {
            // No position is kept, so each increment just replaces the status text.
            _progress.SetStatusMessage(strMsg, 0);
        }

        void IProgressMeter.SetParameters(int iMin, int iMax, int iIncrement)
        {
        }

        void IProgressMeter.SetPosition(int iPosition, string strMsg)
        {
            _progress.SetStatusMessage(strMsg, 0);
        }

        void IProgressMeter.End()
        {
        }

        #endregion
    }
}
