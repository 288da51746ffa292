/*
 * Every frame, also in edit mode, assigns master's shared mesh to slave; nothing happens while
 * either is unset.
 */
using UnityEngine;

namespace LorsaDex
{
	[ExecuteInEditMode]
	[AddComponentMenu("LorsaDex/ShareMesh")]
	public class ShareMesh : MonoBehaviour
	{
		public MeshFilter	master;
		public MeshFilter	slave;

		void Update()
		{
			if (slave == null)
				return;
			if (master == null)
				return;

			slave.sharedMesh	= master.sharedMesh;
		}
	}
}
