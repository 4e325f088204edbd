/*
 * Records the pressed shop cell as the shop scene's selected cell, for ShopCellItemDrag to pick
 * up.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class ShopCellItemSelect : MonoBehaviour, IPointerDownHandler, IEventSystemHandler
{
	public SCShopCell shopcell;

	public void OnPointerDown(PointerEventData eventData)
	{
		SCShopScene.Instance.selectedCell = this.shopcell;
	}
}
