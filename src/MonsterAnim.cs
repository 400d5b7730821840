/*
 * Alternates the Image between the first two sprites every 0.1 seconds in an endless coroutine.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MonsterAnim : MonoBehaviour {
    public Sprite[] anims;
    public Image spr;

    private void Awake()
    {
        StopCoroutine("Anim");
        StartCoroutine("Anim");
    }
    System.Collections.IEnumerator Anim()
    {
        int index = 2;
        while (true)
        {
            // Resetting from 100 to 2 keeps the parity, so the alternation never repeats a frame.
            if (index == 100)
            {
                index = 2;
            }
            spr.sprite = anims[index % 2];
            index++;
            yield return new WaitForSeconds(0.1f);
        }
    }
}
