using UnityEngine;

namespace LorsaDex
{
	public abstract class LetterClusterBehaviourBase : MonoBehaviour
	{
		private LetterCluster letterCluster;
		public LetterCluster LetterCluster
		{
			get
			{
				if (letterCluster == null)
					letterCluster = GetComponent<LetterCluster>();
				return letterCluster;
			}
		}

        /// <summary>
        /// Defines the priority of OnLetterClusterAssemble according to this value (less the index, more the priority. 0 : most prioritary.
        /// </summary>
        public int priorityActivation;


        public virtual void OnLetterClusterAssemble_End()
		{
		}

		public virtual void OnLetterClusterAssemble_Begin()
		{
		}
	}
}
