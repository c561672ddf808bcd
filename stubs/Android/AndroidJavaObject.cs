// Stands in for Unity's AndroidJavaObject, AndroidJavaClass and AndroidJavaRunnable: every call goes
// to the device stand-in (AndroidDevice), which records and answers it.
using System;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable ();

	public class AndroidJavaObject : IDisposable
	{
		internal readonly string className;
		internal readonly object[] args;

		public AndroidJavaObject (string className, params object[] args) : this (className, args, true) { }

		internal AndroidJavaObject (string className, object[] args, bool record)
		{
			this.className = className;
			this.args = args ?? new object[0];
			if (record)
				AndroidDevice.Record (className, this, "<init>", this.args);
		}

		public void Call (string methodName, params object[] args) { AndroidDevice.Answer (className, this, methodName, args); }
		public T Call<T> (string methodName, params object[] args) { return AndroidDevice.As<T> (AndroidDevice.Answer (className, this, methodName, args)); }
		public void CallStatic (string methodName, params object[] args) { AndroidDevice.Answer (className, null, methodName, args); }
		public T CallStatic<T> (string methodName, params object[] args) { return AndroidDevice.As<T> (AndroidDevice.Answer (className, null, methodName, args)); }
		public T GetStatic<T> (string fieldName) { return AndroidDevice.As<T> (AndroidDevice.Answer (className, null, fieldName, null)); }

		// Nothing is held on a Java side here.
		public void Dispose () { }

		/// <summary>The value it was made with (a string's text, a file's path, a uri), else its class.</summary>
		public override string ToString () { return args.Length > 0 && !(args[0] is byte[]) ? Convert.ToString (args[0]) : className; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) : base (className, null, false) { }
	}
}
