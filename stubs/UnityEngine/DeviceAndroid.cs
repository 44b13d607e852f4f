// Stand-in for UnityEngine (engine stand-in): AndroidJavaObject and AndroidJavaClass. There is no Java side here: calls answer
// nothing and are recorded in Calls (and logged), except the app's activity and its files folders, which are
// Application.persistentDataPath, as on a phone.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		/// <summary>Every call asked of the Java side, oldest first, as "class.method(arg, ...)".</summary>
		public static readonly List<string> Calls = new List<string>();

		readonly string m_ClassName;
		readonly string m_Path;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_ClassName = className;
			if (className == "java.io.File" && args.Length > 0) m_Path = args[0] as string;
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			Record(methodName, args);
			object answer = null;
			if (methodName == "getFilesDir" || methodName == "getExternalFilesDir")
				answer = new AndroidJavaObject("java.io.File", Application.persistentDataPath);
			else if (methodName == "getCanonicalPath" && m_Path != null)
				answer = m_Path;
			return answer is ReturnType ? (ReturnType)answer : default(ReturnType);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Record(methodName, args);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			object answer = fieldName == "currentActivity" ? new AndroidJavaObject("android.app.Activity") : null;
			return answer is FieldType ? (FieldType)answer : default(FieldType);
		}

		public void Dispose()
		{
		}

		void Record(string methodName, object[] args)
		{
			Calls.Add(m_ClassName + "." + methodName + "(" + string.Join(", ", args) + ")");
			Debug.Log("Android: " + Calls[Calls.Count - 1]);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
