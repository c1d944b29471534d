/*
 * Makes the attached UI image pulse endlessly, tweening its colour to ColorB and back every 0.35
 * seconds.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class BtCallToAction : MonoBehaviour
{

    public Color ColorA;
    public Color ColorB;

    // Use this for initialization
    void Start()
    {
        Image comp = GetComponent<Image>();
        comp.DOColor(ColorB, 0.35f).SetLoops(-1, LoopType.Yoyo);
    }

}
