using UnityEngine;

namespace LorsaDex
{
	public class ActivateAnimatorComponent : LetterClusterBehaviourBase 
	{
		public Animator animator;	// composant de l'animation de loto

		public override void OnLetterClusterAssemble_End()
		{
			// Reset animation
			animator.Update(0);

			// Si l'animation est activée,tout ce passe bien, par contre, si l'animation est désactivée,
			// les lettres clignote car tout à été initialisé par le code et pas par le choix des positions dans Unity
			// mais si on active l'animation, il va reprendre les bonnes positions initiales

			animator.enabled = false;	// animator disable don't change the letters position
			animator.Update(0);			// Refresh position
			animator.enabled = true;	// animation active :
		}
	}
}
