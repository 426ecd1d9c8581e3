/*
 * Holds an ordered, editable list of constraints plus an enabled flag, and reports changes through
 * a dirty flag. Edits made through the index-based methods or through Enabled call SetDirty, which
 * raises DirtyChanged on every call. Assigning Constraints as a whole, as XML reading does,
 * replaces the list without marking it dirty.
 */
using System;
using System.Xml.Serialization;
using BRASATEC.Desktop.Application.Abstractions;
using System.Collections.Generic;

namespace BRASATEC.Desktop.Data.HbReg.Core
{
    public class ConstraintInfo : IConstraintInfo, ISupportDirtyEvents
    {
        #region Fields and properties

        private readonly List<Constraint> lstConstraints = new List<Constraint>();
        private bool bEnabled = false;

        [XmlElement("Constraint")]
        public Constraint[] Constraints 
        {
            // Returns a new array each time, so changing the array does not change the list. The
            // Constraint objects themselves are shared.
            get { return lstConstraints.ToArray(); }
            set
            {
                // A null assignment leaves the list empty.
                lstConstraints.Clear();
                if (value != null)
                    lstConstraints.AddRange(value);
            }
        }

        #endregion Fields and properties

        #region Methods
        public bool Enabled
        {
            get { return bEnabled; }
            set
            {
                // Only an actual change of value marks the object dirty.
                if (bEnabled != value)
                {
                    bEnabled = value;
                    SetDirty();
                }
            }
        }

        public int ConstraintCount
        {
            get { return lstConstraints.Count; }
        }

        public Constraint GetConstraint(int idx)
        {
            // An index outside 0..Count-1 throws ArgumentException rather than the list's own
            // exception.
            if (idx < 0 || idx >= lstConstraints.Count)
                throw new ArgumentException();

            return lstConstraints[idx];
        }

        public bool SetConstraint(int idx, Constraint con)
        {
            if (idx < 0 || idx >= lstConstraints.Count)
                throw new ArgumentException();

            lstConstraints[idx] = con;
            SetDirty();
            // SetDirty has just set the flag, so this and the other edit methods return true.
            return bIsDirty;
        }

        public bool AddConstraint(Constraint con)
        {
            lstConstraints.Add(con);
            SetDirty();
            return bIsDirty;
        }

        public bool RemoveConstraint(int idx)
        {
            if (idx < 0 || idx >= lstConstraints.Count)
                throw new ArgumentException();

            lstConstraints.RemoveAt(idx);
            SetDirty();
            return bIsDirty;
        }
        #endregion Methods

        #region ISupportDirtyEvents Members
        public event DirtyEventHandler DirtyChanged;

        private bool bIsDirty = false;
        [XmlIgnore]
        public bool IsDirty { get { return bIsDirty; } }

        public void SetDirty()
        {
            bIsDirty = true;

            // The flag was just set, so listeners always receive DirtyEventArgs.Dirty here, even
            // if the object was already dirty.
            DirtyChanged?.Invoke(this, bIsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        public void ClearDirty()
        {
            bIsDirty = false;
            DirtyChanged?.Invoke(this, bIsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }
        #endregion ISupportDirtyEvents Members
    }
}
