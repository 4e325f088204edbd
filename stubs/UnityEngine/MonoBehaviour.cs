// Stand-in for the Unity engine's UnityEngine.MonoBehaviour (core module): the scripted
// component, with coroutines and Invoke by method name. Its messages (Awake, OnEnable, Start,
// Update, LateUpdate, OnDisable, OnDestroy, ...) are sent by EngineRuntime.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awake;
        internal bool m_Started;
        internal bool m_EnableSent;
        internal bool m_Listed;

        public bool useGUILayout { get; set; }

        public static void print(object message) { Debug.Log(message); }

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            return EngineRuntime.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo mi = EngineRuntime.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (mi == null && value == null) mi = EngineRuntime.FindMethod(GetType(), methodName, 1);
            if (mi == null || !typeof(IEnumerator).IsAssignableFrom(mi.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = mi.GetParameters().Length == 0 ? null : new object[] { value };
            IEnumerator routine = (IEnumerator)mi.Invoke(this, args);
            return EngineRuntime.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine) { EngineRuntime.StopCoroutines(this, c => c.m_Root == routine); }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            EngineRuntime.StopCoroutines(this, c => c == routine);
        }

        public void StopCoroutine(string methodName) { EngineRuntime.StopCoroutines(this, c => c.m_MethodName == methodName); }

        public void StopAllCoroutines() { EngineRuntime.StopCoroutines(this, c => true); }

        // ---- Invoke ----

        public void Invoke(string methodName, float time) { EngineRuntime.AddInvoke(this, methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (repeatRate <= 1E-05f && repeatRate != 0f) throw new UnityException("Invoke repeat rate has to be larger than 0.00001F");
            EngineRuntime.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke() { EngineRuntime.CancelInvokes(this, null); }
        public void CancelInvoke(string methodName) { EngineRuntime.CancelInvokes(this, methodName); }
        public bool IsInvoking() { return EngineRuntime.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return EngineRuntime.IsInvoking(this, methodName); }
    }
}
