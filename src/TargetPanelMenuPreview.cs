/*
 * Restyles every TargetCounterColor child for the menu preview: node images hidden, menu box
 * shown, counter and mask moved to fixed local positions, outline, gradient and shadow off, and
 * the counter tinted RGB 149,108,4.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TargetPanelMenuPreview : MonoBehaviour
{
    TargetCounterColor[] Targets;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(SetMenuPanel());
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator SetMenuPanel()
    {
        // The short wait comes before the children are collected; children added after this point
        // are not restyled.
        yield return new WaitForSeconds(0.01f);
        Targets = gameObject.GetComponentsInChildren<TargetCounterColor>();

        for (int i = 0; i < Targets.Length; i++)
        {
            Targets[i].nodeTarget.GetComponent<Image>().enabled = false;
            Targets[i].Menubox.GetComponent<Image>().enabled = true;

            Targets[i].counter.GetComponent<RectTransform>().localPosition = new Vector3(-129, 215, 0);
            Targets[i].Mask.GetComponent<RectTransform>().localPosition = new Vector3(-4, 3, 0);

            Targets[i].counter.GetComponent<UIOutline2>().enabled = false;
            Targets[i].counter.GetComponent<UIGradient>().enabled = false;
            Targets[i].counter.GetComponent<Shadow>().enabled = false;

            Targets[i].counter.color = new Color(149.0f/255,108.0f/255,4.0f/255);

        }
    }
}
