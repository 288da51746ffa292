/*
 * Subscribes to every child Coconut's explode event in Start. Once all of them report HadExplode,
 * it unsubscribes from each and advances StepController to the next step.
 */
using UnityEngine;

namespace LorsaDex{
	public class CoconutFallCounter : MonoBehaviour
	{
		Coconut[] coconuts;
		
		void Start(){
			coconuts = GetComponentsInChildren<Coconut>();
			foreach(var coco in coconuts){
				coco.OnCoconutExplode += OnCoconutExplode;
			}
		}
		void OnCoconutExplode(){
			CheckIfAllCoconutsHadExplode();
		}
		void CheckIfAllCoconutsHadExplode(){
			foreach(var coco in coconuts){
				if(!coco.HadExplode){
					return;
				}
			}
			foreach(var coco in coconuts){
				coco.OnCoconutExplode -= OnCoconutExplode;
			}
			StepController.Instance.NextStep();
		}
	}
}
