/*
 * Sets sprite draw order from world height so lower sprites draw in front; when hasChild is set,
 * the two children sit one and two above the parent. Runs at Start, and UpdateSortingOrder can be
 * called again after moving.
 */
using UnityEngine;

public class SpriteOrder : MonoBehaviour {

    [SerializeField]
    SpriteRenderer spriteRendererParent;

    [SerializeField]
    SpriteRenderer spriteRendererChild1;

    [SerializeField]
    SpriteRenderer spriteRendererChild2;
    
    public int offset;

    public bool hasChild;

    // Start is called before the first frame update
    void Start()
    {
        UpdateSortingOrder();
    }

    public void UpdateSortingOrder()
    {
        if (hasChild) {
            // Example: y = 2.34 and offset 5 give round(23.4) = 23, then 23 − 5 = 18, so the order
            // is 982.
            spriteRendererParent.sortingOrder = 1000 - (Mathf.RoundToInt(Mathf.RoundToInt(transform.position.y * 10) - offset));
            spriteRendererChild1.sortingOrder = spriteRendererParent.sortingOrder + 1;
            spriteRendererChild2.sortingOrder = spriteRendererParent.sortingOrder + 2;
        } else {
            spriteRendererParent.sortingOrder = 1000 - (Mathf.RoundToInt(Mathf.RoundToInt(transform.position.y * 10) - offset));
        }
    }

}
