/*
 * Plays the full-screen animation shown while an ad is awaited. StartAds waits one frame, blocks
 * input through imgBlock and sets the State flag on every animator. StopAds destroys the whole
 * window, and callers read defaultTimer to know how long to wait.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using Paradigm;

public class AdsUI : WindowControll
{
    public List<Animator> listGroup;
    public Image imgBlock;

    public float defaultTimer;

    private void Awake()
    {
        if (listGroup.Count > 0)
        {
            // Length in seconds of the first animator's current layer-0 state, read once in Awake.
            // It keeps its Inspector value when the list is empty.
            defaultTimer = listGroup[0].GetCurrentAnimatorStateInfo(0).length;
        }
    }

    public void StartAds()
    {
        StartCoroutine(ProgressLoadStart());
    }

    public void StopAds()
    {
        Destroy(this.gameObject);
    }

    IEnumerator ProgressLoadStart()
    {
        yield return new WaitForEndOfFrame();

        imgBlock.raycastTarget = true;

        for (int i = 0; i < listGroup.Count; i++)
        {
            listGroup[i].SetBool("State", true);
        }
    }

    IEnumerator ProgressLoadStop()
    {
        yield return new WaitForEndOfFrame();

        for (int i = 0; i < listGroup.Count; i++)
        {
            listGroup[i].SetBool("State", false);
        }

        imgBlock.raycastTarget = false;
    }
}
