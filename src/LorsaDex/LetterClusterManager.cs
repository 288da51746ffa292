using UnityEngine;


namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/LetterClusterManager")]
	public class LetterClusterManager : MonoBehaviour
	{
		private int assemblingCount = 0;


        static private LetterClusterManager instance;

        static public LetterClusterManager Instance
        {
            get
            {
                return LetterClusterManager.instance;
            }
        }

		
		/// Delegates:
		/// - onAssemblingBegin is issued when the first letter cluster is assembled in the scene
		/// - onAssemblingEnd is issued when the last letter cluster is assembled in the scene
		public static System.Action onAssemblingBegin, onAssemblingEnd;


		public void NotifyAssembling_Begin(LetterCluster letterCluster )
		{
			assemblingCount ++;
			
			if (assemblingCount == 1 && onAssemblingBegin != null)
			{
				onAssemblingBegin();
			}
		}
		
		public void NotifyAssembling_End(LetterCluster letterCluster )
		{
			assemblingCount --;
			
			if (assemblingCount == 0 && onAssemblingEnd != null)
			{
				onAssemblingEnd();
			}
			
			if( assemblingCount < 0)
				assemblingCount = 0;
		}


        void Awake()
        {
            // First we check if there are any other instances conflicting
            if (LetterClusterManager.instance == null)
            {
                // If not, set instance to this
                LetterClusterManager.instance = this;
            }
            // If instance already exists and it's not this:
            else
            {
                // Destroy this, this enforces our singleton pattern so there can only be one instance
                Debug.LogWarning("A singleton can only be instantiated once!");
                Destroy(gameObject);
                return; 
            }
        }

        void OnDestroy()
        {
            if (LetterClusterManager.instance == this)
                LetterClusterManager.instance = null;
        }
	}
	
}
