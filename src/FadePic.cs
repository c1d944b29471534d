using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FadePic : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Fades alpha up to 1 over 1.25 s, so the Image should start transparent to show a fade.
        GetComponent<Image>().DOFade(1, 1.25f);
	}
}
