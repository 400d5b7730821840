/*
 * Plays a death animation on a UI Image by showing each sprite of BoomAnim for 0.1 seconds, then
 * destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MonsterDied : MonoBehaviour
{
    public Image img;

    public Sprite[] BoomAnim;

    public void DoBoomAnim()
    {
        img = GetComponent<Image>();
        StartCoroutine(Boom());
    }
    IEnumerator Boom()
    {
        for (int i = 0; i < BoomAnim.Length; i++)
        {
            img.sprite = BoomAnim[i];
            yield return new WaitForSeconds(0.1f);
        }
        // With an empty BoomAnim no frame is shown before destruction.
        Destroy(gameObject);
    }
}
