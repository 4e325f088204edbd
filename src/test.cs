/*
 * Holds experiments. One loads a scene by index. Another waits for a right click after each
 * left-button release. Start rewrites the obstacles in the temp text asset with random cid strings
 * and saves the result as dat.txt under the persistent data path. WaitForMouseDown is a custom
 * yield instruction that keeps waiting until the right button goes down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using LitJson;
using System.IO;

public class test : MonoBehaviour
{
    public void LoadSceneMode(int sceneIndex)
    {
        SceneManager.LoadScene(sceneIndex);
    }

    private void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            Debug.Log("Left mouse button up");
            // Each release starts another coroutine, so several can be waiting at once and all
            // finish on the next right click.
            StartCoroutine(waitForMouseDown());
        }
    }

    public IEnumerator waitForMouseDown()
    {
        yield return new WaitForMouseDown();
        Debug.Log("Right mouse button pressed");
    }
    void Start()
    {
        TextAsset tex = SCUtil.LoadTextAsset("temp");
        JsonData data = JsonMapper.ToObject(tex.text);

        int count = data["obstacles"].Count;

        for(int i = 0; i < count; i++)
        {
            // Range with int bounds excludes the upper bound, so cids run from 0 to 32766, and
            // duplicates are possible.
            data["obstacles"][i]["cid"] = UnityEngine.Random.Range(0, short.MaxValue).ToString();
        }

        // WriteAllText replaces any existing file.
        System.IO.File.WriteAllText(Application.persistentDataPath + "/dat.txt", data.ToJson());
    }
    private void Sequence()
    {
        StartCoroutine(Seq());
    }

    private IEnumerator Seq()
    {
        yield return null;
        Debug.Log("out sequence");
    }

    IEnumerator ExplodeCar()
    {
        Debug.Log("ExplodeCar Started");
        yield return new WaitForSeconds(15);
        Debug.Log("ExplodeCar Ended After 15 Sec");
    }
    IEnumerator CrowdReaction()
    {
        Debug.Log("CrowdReaction Started");
        yield return new WaitForSeconds(10);
        Debug.Log("CrowdReaction Ended After 10 Sec");
    }
    IEnumerator WinningCelebration()
    {
        Debug.Log("WinningCelebration Started");
        yield return new WaitForSeconds(5);
        Debug.Log("WinningCelebration Ended After 5 Sec");
    }
}

[System.Serializable]
public class Obstacles
{
    public string cid;
    public string meta_id;
    public int pos_x;
    public int pos_y;
}

public class WaitForMouseDown : CustomYieldInstruction
{
    public override bool keepWaiting
    {
        // Unity checks this each frame while a coroutine yields on it, and GetMouseButtonDown is
        // true only in the frame the button goes down.
        get { return !Input.GetMouseButtonDown(1); }
    }

    public WaitForMouseDown()
    {
        Debug.Log("Waiting for Mouse right button down");
    }
}
