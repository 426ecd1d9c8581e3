/*
 * Shows a message, a progress bar and a cancel link, serving as the program's status line and
 * progress meter. Values are stored in fields on the calling thread, and every change to a control
 * goes through OnUiThread. Long work calls Begin, then SetPosition or IncrementPosition, then End,
 * and polls CheckForCancel, which reports a click on the cancel link since the last Begin.
 */
using System;
using System.Windows.Forms;
using BRASATEC.Desktop.Legacy.Progress;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>A status bar with a message (a link when it shows the default message), a progress bar and a cancel link.
    /// Every member may be called from any thread.</summary>
    public class StatusStripEx : StatusStrip, IStatus
    {
        private readonly ToolStripStatusLabel _message = new ToolStripStatusLabel { Spring = true, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
        private readonly ToolStripProgressBar _progress = new ToolStripProgressBar { Visible = false };
        private readonly ToolStripStatusLabel _cancel = new ToolStripStatusLabel("Cancel") { IsLink = true, Visible = false };
        private string _defaultMessage = string.Empty, _currentMessage = string.Empty;
        private bool _defaultIsLink, _showingDefault = true, _cancelRequested, _cancelEnabled, _visualProgress = true;
        private int _min, _max = 100, _increment = 1, _position;

        public StatusStripEx()
        {
            Items.AddRange(new ToolStripItem[] { _message, _progress, _cancel });
            _message.Click += (s, e) =>
            {
                // The link event fires only while the default message is showing and it is set to
                // be a link.
                if (_showingDefault && _defaultIsLink)
                    LinkClicked?.Invoke(this, new LinkClickedEventArgs(_message.Text));
            };
            _cancel.Click += (s, e) => _cancelRequested = true;
        }

        /// <summary>Raised when the user clicks the default message while it is a link.</summary>
        public event LinkClickedEventHandler LinkClicked;

        public string DefaultMessage
        {
            get => _defaultMessage;
            // Null becomes empty. The display is refreshed only while the default is showing, so a
            // custom message stays.
            set { _defaultMessage = value ?? string.Empty; if (_showingDefault) RestoreDefaultMessage(); }
        }

        public bool DefaultIsLink
        {
            get => _defaultIsLink;
            set { _defaultIsLink = value; if (_showingDefault) RestoreDefaultMessage(); }
        }

        /// <summary>Runs the update on the UI thread.</summary>
        protected void OnUiThread(Action update)
        {
            // From another thread, the update is queued with BeginInvoke once the handle exists.
            // When no marshalling is needed it runs at once, and in any other case it is skipped.
            if (InvokeRequired && IsHandleCreated)
                BeginInvoke(update);
            else if (!InvokeRequired)
                update();
        }

        private void ShowMessage(string message, bool isDefault)
        {
            _currentMessage = message ?? string.Empty;
            _showingDefault = isDefault;
            // Worked out before queuing, so the update uses the state at the time of the call.
            bool link = isDefault && _defaultIsLink;
            OnUiThread(() => { _message.Text = _currentMessage; _message.IsLink = link; });
        }

        #region IStatus

        public void SetDefaultMessage(string message) => DefaultMessage = message;

        public void RestoreDefaultMessage() => ShowMessage(_defaultMessage, true);

        public string GetMessage() => _currentMessage;

        public void SetMessage(string format, params object[] args) => SetMessage(string.Format(format, args));

        public void SetMessage(string message) => ShowMessage(message, false);

        #endregion

        #region IProgressMeter

        public void Begin()
        {
            _cancelRequested = false;
            _position = _min;
            UpdateProgress(true);
        }

        public bool CheckForCancel() => _cancelRequested;

        public bool EnableCancel(bool enable)
        {
            _cancelEnabled = enable;
            // The cancel link appears only while the progress bar is visible too. The call always
            // returns true.
            OnUiThread(() => _cancel.Visible = _cancelEnabled && _progress.Visible);
            return true;
        }

        public void EnableVisualProgress(bool enable) => _visualProgress = enable;

        public void IncrementPosition(string message)
        {
            // The position stops at the maximum: with max 100, increment 30 and position 90, it
            // becomes 100.
            _position = Math.Min(_max, _position + _increment);
            SetMessage(message);
            UpdateProgress(true);
        }

        public void SetParameters(int min, int max, int increment)
        {
            _min = min;
            // A maximum below the minimum is raised to it, so (10, 5) gives a range of 10 to 10.
            _max = Math.Max(min, max);
            _increment = increment;
            _position = min;
        }

        public void SetPosition(int position, string message)
        {
            // Clamped to the range: with 0 to 100, 150 becomes 100 and -5 becomes 0.
            _position = Math.Max(_min, Math.Min(_max, position));
            SetMessage(message);
            UpdateProgress(true);
        }

        public void End()
        {
            // Hides the bar and cancel link, then shows the default message again.
            UpdateProgress(false);
            RestoreDefaultMessage();
        }

        private void UpdateProgress(bool running)
        {
            // Copied into locals so the queued update shows these values, not later changes to the
            // fields.
            int min = _min, max = _max, pos = _position;
            bool show = running && _visualProgress, cancel = running && _cancelEnabled;
            OnUiThread(() =>
            {
                _progress.Minimum = min;
                _progress.Maximum = max;
                _progress.Value = pos;
                _progress.Visible = show;
                _cancel.Visible = cancel;
            });
        }

        #endregion
    }
}
