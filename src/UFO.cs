/*
 * Tweens the object's local X position to endX over 0.6 seconds with DOTween.
 */
using DG.Tweening;
using UnityEngine;

public class UFO : MonoBehaviour
{

	public void DoMoveX (float endX)
	{
		transform.DOLocalMoveX(endX, 0.6f);
	}
	
	
}
