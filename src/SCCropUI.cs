/*
 * Declares a Unity component with no members, so attaching it to a GameObject adds no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class SCCropUI : MonoBehaviour
{
}
