/*
 * Describes scenes as asset data. Each UniScene has a path, a name, an autoLoad flag that the
 * scene manager reads, opening and interlude skins, an ambient colour and a skip flag;
 * UniSceneGroup holds them in an array that starts empty.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using LorsaDex;
using UniLocalisation;

namespace UniSceneManagement
{
	[Serializable]
	public class UniScene
	{
		public string path = null;
		public string name;
		public bool autoLoad = false;

		public InterludeSkinAsset interludeSkinAsset = null;
		public InterludeSkinAsset openingSkinAsset = null;
		public ColorAsset ambientColor = null;

		public bool skipInterlude = false;
	}

	public class UniSceneGroup : ScriptableObject
	{
		public UniScene[] scenes = new UniScene[0];

	}
}
