// Stand-in for Unity's bridge to Android's Java classes (AndroidJavaClass). There is no Android here:
// the only Java classes are the stand-ins of Java SDKs in stubs/ (found by their Java name, such as
// stubs/MyCard); any other class is missing, as off Android.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaClass
	{
		Type type;
		public AndroidJavaClass(string className)
		{
			type = typeof(AndroidJavaClass).Assembly.GetType(className);
			if (type == null) throw new Exception("no Android here: no Java class " + className);
		}
		public void CallStatic(string methodName, params object[] args)
		{
			MethodInfo m = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static);
			if (m == null) throw new Exception("no Java method " + type.FullName + "." + methodName);
			m.Invoke(null, args);
		}
	}
}

// Unity's UI package: a script imports it and uses none of it.
namespace UnityEngine.UI
{
	class Unused { }
}
