// Stand-in for Unity's UnityEngine.ScriptableObject: a data asset not attached to any GameObject. CreateInstance
// makes one and calls its Awake and OnEnable, as Unity does.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
            Loop.Call(instance, "Awake");
            Loop.Call(instance, "OnEnable");
            return instance;
        }
    }
}
