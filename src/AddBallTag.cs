/*
 * Shows a floating text tag: Set places it under a parent with the given text, then it rises 100
 * units and fades over two seconds before destroying itself.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class AddBallTag : MonoBehaviour
{
    public CanvasGroup cg;
    public Text tagText;

    void Start()
    {
        transform.DOLocalMoveY(transform.localPosition.y + 100, 2);
        cg.DOFade(0, 2).OnComplete(() => { Destroy(gameObject); });
    }

    public void Set(Transform par, Vector3 pos, string num)
    {
        transform.SetParent(par, false);
        transform.localPosition = pos;
        tagText.text = num;
    }
}
