// A plain stand-in for the Unity engine: Android's JNI with no Java VM behind it — a lookup finds nothing.
using System;

namespace UnityEngine
{
	public class JavaVM
	{
		// No VM to attach to: JNI_ERR.
		public static int AttachCurrentThread() { return -1; }
	}

	public class JNI
	{
		public static IntPtr FindClass(string name) { return IntPtr.Zero; }
		public static int GetStaticFieldID(IntPtr clazz, string name, string sig) { return 0; }
		public static IntPtr GetStaticObjectField(IntPtr clazz, int fieldID) { return IntPtr.Zero; }
		public static int GetMethodID(IntPtr clazz, string name, string sig) { return 0; }
		// Nothing is an instance of a class that wasn't found.
		public static int IsInstanceOf(IntPtr obj, IntPtr clazz) { return 0; }
		public static void CallVoidMethod(IntPtr obj, int methodID) { }
		public static IntPtr CallObjectMethod(IntPtr obj, int methodID) { return IntPtr.Zero; }
		public static IntPtr GetStringUTFChars(IntPtr str, int isCopy) { return IntPtr.Zero; }
		public static void ReleaseStringUTFChars(IntPtr str, IntPtr chars) { }
	}
}
