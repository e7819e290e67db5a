// Stand-in for the Unity engine (UnityEngine): the Android Java bridge, which only logs the calls made on it (no Java here); it acts as Unity documents for what the game calls.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("AndroidJava: " + m_ClassName + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        // A static object field gives an object standing for it; other fields their default.
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (typeof(FieldType) == typeof(AndroidJavaObject))
            {
                return (FieldType)(object)new AndroidJavaObject(m_ClassName + "." + fieldName);
            }
            return default(FieldType);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
