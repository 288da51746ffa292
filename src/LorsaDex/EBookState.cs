using UnityEngine;
using selsavio;
using UnityEngine.Networking;
using UniLocalisation;
using System.Xml.Serialization;
#if UNITY_EDITOR
using UnityEditor;
#endif

namespace LorsaDex
{
	public enum EBookState
	{
		Splash = 0,
		Menu,
		Story,
		Credits,
		Count
	}
}
