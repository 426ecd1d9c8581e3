/*
 * Defines dirty tracking: an object reports whether it changed since it was last saved and raises
 * DirtyChanged with a DirtyEventArgs carrying the new state.
 */
using System;

namespace BRASATEC.Desktop.Application.Abstractions
{
    public delegate void DirtyEventHandler(object sender, DirtyEventArgs e);

    /// <summary>Tells whether an object changed since it was last saved.</summary>
    public interface ISupportDirtyEvents
    {
        event DirtyEventHandler DirtyChanged;
        bool IsDirty { get; }
        void SetDirty();
        void ClearDirty();
    }

    public class DirtyEventArgs : EventArgs
    {
        /// <summary>
        /// These shared instances cannot change, so raisers such as AlphaMatrixInfo pass them
        /// instead of allocating new arguments for each event.
        /// </summary>
        public static readonly DirtyEventArgs Dirty = new DirtyEventArgs(true);
        public static readonly DirtyEventArgs NotDirty = new DirtyEventArgs(false);

        public DirtyEventArgs(bool isDirty)
        {
            IsDirty = isDirty;
        }

        public bool IsDirty { get; }
    }
}
