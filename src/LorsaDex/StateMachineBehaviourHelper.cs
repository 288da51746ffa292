using System;
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/StateMachineBehaviourHelper")]

	public class StateMachineBehaviourHelper : MonoBehaviour
	{
		//A Coroutine workaround : Allow StateMachineBehaviour to start Coroutine !!!
		//StateMachineBehaviour derived from Scriptable Object, that mean they not based on GameObject and cannot start a coroutine.
		//So we add this script to a GameObject which will launch our Coroutine for us.
	}
}
