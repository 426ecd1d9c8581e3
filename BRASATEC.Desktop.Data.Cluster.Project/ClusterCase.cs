/*
 * Holds one case for clustering, a text ID plus its numeric values; Create copies the given
 * sequence into a new array.
 */
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Desktop.Data.Cluster.Project
{
    public class ClusterCase
    {
        public string ID
        {
            get;
            private set;
        }
   
        public double[] Variables
        {
            get;
            private set;
        }

        public int NumVariables { get => Variables.Length; }

        /// <summary>
        /// The indexer writes into that array, which lets ClusterDataFile standardize or center
        /// values in place.
        /// </summary>
        public double this[int idx] { get => Variables[idx]; set => Variables[idx] = value; }

        private ClusterCase() { }

        public static ClusterCase Create(string id, IEnumerable<double> vars)
        {
            return new ClusterCase() { ID = id, Variables = vars.ToArray() };
        }
    }
}
