using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>Remembers the size, position and state of windows.</summary>
    public interface IFormStateManager
    {
        /// <summary>Restores the form's last stored state now and stores it again when the form closes.</summary>
        void Attach(Form form);
    }

    /// <summary>Window states kept in the settings file, one per form (by name, else by type).</summary>
    public class FormStateManager : IFormStateManager
    {
        public List<FormState> States { get; set; } = new List<FormState>();

        public void Attach(Form form)
        {
            var state = States.FirstOrDefault(s => s.Key == KeyOf(form));
            if (state != null && Screen.AllScreens.Any(s => s.WorkingArea.IntersectsWith(state.Bounds)))
            {
                form.StartPosition = FormStartPosition.Manual;
                form.Bounds = state.Bounds;
                if (state.WindowState == FormWindowState.Maximized)
                    form.WindowState = FormWindowState.Maximized;
            }
            form.FormClosing += (s, e) => { if (!e.Cancel) Store(form); };
        }

        /// <summary>Records the form's current state.</summary>
        public void Store(Form form)
        {
            var key = KeyOf(form);
            States.RemoveAll(s => s.Key == key);
            var bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
            States.Add(new FormState
            {
                Key = key, X = bounds.X, Y = bounds.Y, Width = bounds.Width, Height = bounds.Height,
                WindowState = form.WindowState == FormWindowState.Maximized ? FormWindowState.Maximized : FormWindowState.Normal
            });
        }

        private static string KeyOf(Form form) => string.IsNullOrEmpty(form.Name) ? form.GetType().FullName : form.Name;
    }

    /// <summary>The stored state of one window.</summary>
    public class FormState
    {
        public string Key;
        public int X, Y, Width, Height;
        public FormWindowState WindowState;

        internal Rectangle Bounds => new Rectangle(X, Y, Width, Height);
    }
}
