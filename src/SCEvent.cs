/*
 * A parameterless UnityEvent subclass, marked serializable so listeners set in the Inspector are
 * saved.
 */
using UnityEngine.Events;

[System.Serializable]
public class SCEvent : UnityEvent
{
}
