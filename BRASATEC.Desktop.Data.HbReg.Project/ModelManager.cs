/*
 * Keeps one Model for each dependent variable, keyed by that variable's index, and serializes them
 * as a Models array. GetModel either creates and wires up the live model for editing, or returns a
 * copy detached by an XML round trip for read-only use. Dirty notifications from the models feed
 * into this manager's own flag and DirtyChanged event. IsModelValid and QueryErrors turn each
 * model's error queries into messages, first handling the cases of models with no usable row.
 */
using BRASATEC.Analysis.Build.HbReg;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.HbReg.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.Data.XmlSerializers.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace BRASATEC.Desktop.Data.HbReg.Project
{
    public class ModelManager : IModelManager, ISupportDirtyEvents, ISupportErrorQueries
    {
        /// <summary>
        /// Key is the dependent variable index, matching each Model's DependentVariable.
        /// </summary>
        private Dictionary<int, Model> dicModels = new Dictionary<int, Model>();

        [XmlArray(ElementName = "Models")]
        public Model[] XmlModels
        {
            get { return dicModels.Values.ToArray(); }
            set
            {
                dicModels.Clear();
                if (value != null)
                {
                    foreach (Model spec in value)
                    {
                        spec.DirtyChanged += new DirtyEventHandler(delegate(object sender, DirtyEventArgs e) { if (e.IsDirty) SetDirty(); });
                        // Dictionary.Add throws if two loaded models have the same
                        // DependentVariable.
                        dicModels.Add(spec.DependentVariable, spec);
                    }
                }
            }
        }


        public bool IsModelValid(int iVariable, IVariableInfo varinfo, ref string[] astrErrors)
        {
            // A missing model and a model with zero rows give the same single message. Any other
            // model is checked with Model.QueryErrors.
            if (!dicModels.ContainsKey(iVariable) || dicModels[iVariable].VariableSpecCount == 0)
            {
                astrErrors = new string[] { "No independent variables have been specified in the model for this dependent variable.  Please specify a model on the Specify Models tab." };
                return false;
            }

            var dependencies = new Dictionary<string, object>() { { "VariableInfo", varinfo } };
            var queryResults = new ErrorQueryResultList(dicModels[iVariable].QueryErrors(dependencies));
            astrErrors = queryResults.Select(e => e.Message).ToArray();
            // The model is valid only when the query returned no results at all.
            return queryResults.Count == 0;
        }

        public IModel GetModel(int iVariable, IVariableInfo varinfo, bool bReadOnly)
        {
            if (bReadOnly)
            {
                //Read-only callers get a copy serialized from the actual model.
                if (!dicModels.ContainsKey(iVariable))
                    throw new Exception("The model could not be found.");
                // Serializing and reading back gives an object that does not share state with the
                // stored model, so edits to it are never seen here. Placeholder rows are dropped
                // in the copy.
                return XmlSerializer<Model>.ReadFromString(XmlSerializer<Model>.WriteToString(dicModels[iVariable]));
            }

            Model newspec = null;
            if (!dicModels.ContainsKey(iVariable))
            {
                // Asking for an unknown model in edit mode creates an empty one under that key and
                // marks the manager dirty.
                newspec = new Model() { DependentVariable = iVariable };
                dicModels[iVariable] = newspec;
                SetDirty();
            }

            //We also need to hook up the new dirty event.
            newspec = dicModels[iVariable];
            // Handlers are attached on each editable request, including for a model that already
            // existed.
            newspec.DirtyChanged += new DirtyEventHandler(delegate(object sender, DirtyEventArgs e) { if (e.IsDirty) SetDirty(); });
            newspec.Settings.DirtyChanged += new DirtyEventHandler(delegate(object sender, DirtyEventArgs e) { if (e.IsDirty) SetDirty(); });

            //This model spec also needs hooked up to the variable watches to detect changes in the variable type, to handle
            //what to do with constraints.
            varinfo.VariableTypeChanged += new VariableTypeChangedHandler(newspec.VariableTypeChanged);

            return newspec;
        }


        #region ISupportDirtyEvents implementation

        public event BRASATEC.Desktop.Application.Abstractions.DirtyEventHandler DirtyChanged;

        [XmlIgnore]
        public bool IsDirty
        {
            get { return bIsDirty; }
        }

        private bool bIsDirty = false;

        public void SetDirty()
        {
            bIsDirty |= true;
            if (DirtyChanged != null)
                DirtyChanged(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        public void ClearDirty()
        {
            bIsDirty = false;
            if (DirtyChanged != null)
                DirtyChanged(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        #endregion

        public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> dependencies)
        {
            IVariableInfo varinfo = (IVariableInfo)dependencies["VariableInfo"];

            var lst = new ErrorQueryResultList();

            foreach (int i in dicModels.Keys)
            {
                // An empty model, or one holding a single placeholder row, gets only the "no
                // independent variable" error. That matches the case Model.QueryErrors leaves out.
                if (dicModels[i].VariableSpecCount == 0 || (dicModels[i].VariableSpecCount == 1 && dicModels[i].GetVariableSpecVariable(0) == -1))
                    lst.Add(ErrorQueryResultType.Error, "The model for '" + varinfo.GetVariableLabel(i) + "' does not have an independent variable chosen.");
                else
                    lst.AddRange(dicModels[i].QueryErrors(dependencies));
            }

            return lst;
        }
    }
}
