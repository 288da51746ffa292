/*
 * Declares UniScene_AutoLoad, an empty MonoBehaviour with no fields or logic of its own.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UniSceneManagement;


namespace UniSceneManagement
{
	public class UniScene_AutoLoad : MonoBehaviour{}
}
