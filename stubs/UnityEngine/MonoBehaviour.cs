// Stand-in for Unity's UnityEngine.MonoBehaviour: the base of the game's scripts. The engine (Loop) calls their
// Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy and OnApplicationQuit, found by
// name whatever their access, and runs their coroutines.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Loop.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = Loop.FindMethod(GetType(), methodName);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
            IEnumerator routine = (IEnumerator)method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
            return Loop.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine) => Loop.StopCoroutines(c => c == routine && c.m_Owner == this);

        public void StopCoroutine(string methodName) => Loop.StopCoroutines(c => c.m_Owner == this && c.m_MethodName == methodName);

        public void StopAllCoroutines() => Loop.StopCoroutines(c => c.m_Owner == this);
    }
}
