/*
 * Shows one of two sprites on an Image and forwards pointer down, up and click to SCEvent lists
 * set in the Inspector. Each handler is gated by the Interactable flag. Visibility and alpha are
 * set on the same Image, and a click also plays a shake scale tween.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SCButton : MonoBehaviour, IPointerDownHandler, IEventSystemHandler, IPointerUpHandler, IPointerClickHandler
{
	[SerializeField]
	private Sprite Normal;

	[SerializeField]
	private Sprite Selected;

	[SerializeField]
	private Image Graphic;

	[SerializeField]
	private bool Interactable;

	public SCEvent OnPointerDownEvent;

	public SCEvent OnPointerUpEvent;

	public SCEvent OnClickEvent;

	public void SetSelected()
	{
		Graphic.sprite = Selected;
	}

	public void SetNormal()
	{
		Graphic.sprite = Normal;
	}

	/// <summary>
	/// true shows the Selected sprite and false the Normal one; Interactable is left unchanged.
	/// </summary>
	public void setEnabled(bool parm)
	{
		if (parm)
		{
			SetSelected();
		}
		else
		{
			SetNormal();
		}
	}

	/// <summary>
	/// Turning raycastTarget off along with rendering means a hidden button also stops getting
	/// pointer events.
	/// </summary>
	public void SetVisible(bool pVisible)
	{
		((Behaviour)Graphic).enabled = pVisible;
		((UnityEngine.UI.Graphic)Graphic).raycastTarget = pVisible;
	}

	/// <summary>
	/// Only alpha changes and rgb is kept, while the flag set here gates all three pointer
	/// handlers.
	/// </summary>
	public void SetOpesity(float opesity, bool pinteractable)
	{
		Color color = ((UnityEngine.UI.Graphic)Graphic).color;
		((UnityEngine.UI.Graphic)Graphic).color = new Color(color.r, color.g, color.b, opesity);
		Interactable = pinteractable;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (Interactable)
		{
			// Scale is reset to one first, so each shake starts from rest rather than from an
			// unfinished one.
			if (OnClickEvent != null)
			{
				((Component)this).gameObject.transform.localScale = Vector3.one;
			}
			LeanTween.scale(((Component)this).gameObject, new Vector3(1.1f, 1.1f, 1.1f), 0.2f).setEaseShake();
			OnClickEvent.Invoke();
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (Interactable && OnPointerDownEvent != null)
		{
			OnPointerDownEvent.Invoke();
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (Interactable && OnPointerUpEvent != null)
		{
			OnPointerUpEvent.Invoke();
		}
	}
}
