/*
 * Routes either the cluster's assemble-begin or its assemble-end notification to one OnAssemble
 * hook, chosen by assembleTime. The default is End, and the other notification is ignored.
 */
using UnityEngine;

namespace LorsaDex {
	[AddComponentMenu("LorsaDex/OnAssembleBase")]
	public abstract class OnAssembleBase : LetterClusterBehaviourBase {

		public enum EAssembleTime{
			Begin,
			End
		}
		
		public EAssembleTime assembleTime = EAssembleTime.End;


	   public override void OnLetterClusterAssemble_Begin ()
       {
            if (assembleTime == EAssembleTime.Begin)
            {
                OnAssemble();
            }
       }

		public override void OnLetterClusterAssemble_End ()
		{
			if (assembleTime == EAssembleTime.End)
			{
				OnAssemble ();
			}
		}

        
		protected abstract void OnAssemble();
    }

}
