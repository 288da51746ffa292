// Stand-in for Unity's engine API (UnityEngine): not Unity's code; plain behaviour for running the game's scripts here.
// There is no Java VM: AndroidJavaObject records each Call in a list the host reads (EngineHost.AndroidCalls), as
// "<class>.<static field>.<method>(<args>)", and returns the default value of the asked type.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal static readonly List<string> Calls = new List<string>();

		readonly string path;

		internal AndroidJavaObject(string path) { this.path = path; }

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (typeof(FieldType) == typeof(AndroidJavaObject))
				return (FieldType)(object)new AndroidJavaObject(path + "." + fieldName);
			return default(FieldType);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			Calls.Add(path + "." + methodName + "(" + string.Join(", ", args) + ")");
			return default(ReturnType);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
