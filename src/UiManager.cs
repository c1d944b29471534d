/// <summary>
/// Ui manager.
/// </summary>
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine.Advertisements;
using UnityEngine.Events;


/// <summary>
/// Runs the end-of-level screens: it hides panels, scores and saves a win, reveals the score lines
/// in turn with sound and flashes, and credits a rewarded ad.
/// </summary>
public class UiManager : MonoBehaviour {



    public CanvasGroup WinPanel;
    public CanvasGroup LoosePanel;
    public CanvasGroup PausePanel;
    public CanvasGroup LoadingPanel;
    [Header("Affichage Score Panel Win")]
    public Text OldScoreTxt;
    public Text LevelScoreTxt;
    public Text CrateBonusTxt;
    public Text TotalScoreTxt;
    public Text TotalCashTxt;
    public CanvasGroup WinPanelBTs;
    public GameObject[] Fireworks;
    public GameObject FireWorksCamera;
    public AudioClip CoinSound;
    public GameObject BtDouble;
    public Image StarsImage;
    public int ScoreToDouble;


    // Use this for initialization
    public void Start()
    {
        // Hidden without fading so none of the three panels shows or catches clicks when the level
        // starts.
        DesactivateCanvasGroup(WinPanel, false);
        DesactivateCanvasGroup(LoosePanel, false);
        DesactivateCanvasGroup(PausePanel, false);
    }



    /// <summary>
    /// Désactive le CanvasGroup 
    /// </summary>
    /// <param name="Cg">Cg.</param>
    public void DesactivateCanvasGroup(CanvasGroup Cg, bool fade)
    {
        // With fade, alpha tweens to zero over one second while input is cut off below at once, so
        // a fading panel no longer takes clicks.
        if (fade)
            Cg.DOFade(0, 1);
        else
            Cg.alpha = 0;
        Cg.interactable = false;
        Cg.blocksRaycasts = false;

    }

    /// <summary>
    /// Active le CanvasGroup 
    /// </summary>
    /// <param name="Cg">Cg.</param>
    public void ActivateCanvasGroup(CanvasGroup Cg, bool fade, float alphavalue)
    {


        if (fade)
            Cg.DOFade(alphavalue, 1);
        else
            Cg.alpha = alphavalue;
        Cg.interactable = true;
        Cg.blocksRaycasts = true;

    }

    /// <summary>
    /// Active le CanvasGroup après une attente en seconde passé en paramètres.
    /// </summary>
    /// <param name="Cg">Cg.</param>
    public void ActicateCanvasGroupWithDelay(CanvasGroup Cg, bool fade, float alphavalue, float delay)
    {


        // With fade, input turns on only in OnComplete, after the delay plus the one-second fade;
        // without fade, the delay is not applied and everything happens now.
        if (fade)
            Cg.DOFade(alphavalue, 1).SetDelay(delay).OnComplete(() => { Cg.interactable = true; Cg.blocksRaycasts = true; });
        else
        {
            Cg.alpha = alphavalue;
            Cg.interactable = true;
            Cg.blocksRaycasts = true;
        }

    }

    public void ShowLoadingPanel()
    {
        ActivateCanvasGroup(LoadingPanel, true, 1);
    }


 
    /// <summary>
    /// Affiche le panel loose.
    /// </summary>
    public void ShowLoose()
    {

        ActivateCanvasGroup(LoosePanel, true, .85f);
    }

    /// <summary>
    /// Affiche le panel win.
    /// </summary>
    public void ShowWin(int TotalDots,int CollectedDots, float Timeleft)
    {


        StarsImage.fillAmount = 0;
        // Both operands are ints, so the percentage is truncated before becoming a float, and
        // TotalDots must be non-zero: 2 of 3 dots gives 200/3 = 66, so p is 0.66 and earns three
        // stars.
        float  percentage = ( CollectedDots * 100)/TotalDots;
        int Stars= 0;
        float p = percentage / 100;
        // Whole percentages up to 33 give one star, 34 to 65 two, 66 and above three; 1 of 3 dots
        // gives 33 and one star.
        if (p <= .33f)
            Stars = 1;
        else if (p > .33f && p < .66f)
            Stars = 2;
        else if (p >= .66f)
            Stars = 3;
      

        // Saved stars only rise, so a weaker replay keeps the best result.
        if(GlobalsSingleton.Instance.LevelStars[GlobalsSingleton.Instance.SelectedLevel]< Stars)
            GlobalsSingleton.Instance.LevelStars[GlobalsSingleton.Instance.SelectedLevel] = Stars;
        // The bounds check stops the last level from writing past the end of LevelStars; a next
        // level already open keeps its stars.
        if (GlobalsSingleton.Instance.SelectedLevel + 1 < GlobalsSingleton.Instance.LevelStars.Count
            && GlobalsSingleton.Instance.LevelStars[GlobalsSingleton.Instance.SelectedLevel + 1] < 0)
            GlobalsSingleton.Instance.LevelStars[GlobalsSingleton.Instance.SelectedLevel +1] = 0;

		LevelScoreTxt.text = "********";
		CrateBonusTxt.text = "********";
		TotalScoreTxt.text = "********";
		TotalCashTxt.text =  "********";
		OldScoreTxt.text = "********";

        // Each second left is worth five points: 12.4 s gives 62.
        int calculTimePoint = Mathf.RoundToInt(Timeleft * 5);

        //Detecte l'ensemble des boites dans le niveau
        GameObject[] Crates = GameObject.FindGameObjectsWithTag("Crate");

        //récupère le nombre de boite
        int CratesBonus = Crates.Length;

        //chaque boite vaux 250 points
        CratesBonus *= 250;

        //préparation du texte en fonction de chaque point obtenu
        string STLevelScore = string.Empty + Stars + " * 250 = " + (Stars * 250) + " $ ";
        string T = string.Empty + Mathf.RoundToInt(Timeleft) + " *5 = " + calculTimePoint + " $";
        string CB = Crates.Length + " *250 =" + CratesBonus + " $";

        // Example: 3 stars, 62 time points and 2 objects tagged Crate give 750 + 62 + 500 = 1312.
        int TotalScore = calculTimePoint + CratesBonus + Stars * 250;
        string TS = TotalScore + " $";
        int TotalCash = TotalScore + GlobalsSingleton.Instance.PlayerCash;

        ScoreToDouble = TotalScore;
        //Incrémente le score 
        GlobalsSingleton.Instance.PlayerCash += TotalScore;

        // Order matters: ScoreDisplay reads index 4 for the star line, 0 for time, 1 for crates, 2
        // for the total and 3 for the cash, kept as a boxed int.
        object[] parms = { T, CB, TS , TotalCash , STLevelScore };

        ActivateCanvasGroup(WinPanel, true, .85f);

        // The star bar fills to the truncated percentage over one second, starting 1.75 s in.
        DOTween.To(()=> StarsImage.fillAmount , x => StarsImage.fillAmount  = x,percentage/100 , 1).SetDelay(1.75f);

        // ScoreDisplay's last line appears at 2 + 4 × 1.25 = 7 s, when these buttons start fading
        // in; they take clicks from 8 s.
        ActicateCanvasGroupWithDelay(WinPanelBTs, true, 1, 7);

        StartCoroutine("ScoreDisplay", parms);
        GlobalsSingleton.Instance.SaveProgress();
    }


    IEnumerator FireWorksToLaunch (int num)
    {
        FireWorksCamera.gameObject.SetActive(true);
        yield return new WaitForSeconds(1.75f);
        // After the 1.75 s wait, fireworks 0 to num-1 are enabled with gaps of 1, 0.75, 0.5 and
        // 0.25 s; num must not exceed Fireworks.Length.
        for (int i = 0; i < num; i++)
        {
            Fireworks[i].gameObject.SetActive(true);
            yield return new WaitForSeconds(1f-(i*.25f));
        }
    }
    IEnumerator ScoreDisplay(object[] parms)
    {
        // Lines appear 2 s in and then every 1.25 s, each with a coin sound played at the position
        // of the object named RCCMainCamera.
        yield return new WaitForSeconds(2f);

        OldScoreTxt.text = (string)parms[4];
        AudioSource.PlayClipAtPoint(CoinSound, GameObject.Find("RCCMainCamera").transform.position);
        FlashText(OldScoreTxt);

        yield return new WaitForSeconds(1.25f);
        LevelScoreTxt.text = (string)parms[0];
        AudioSource.PlayClipAtPoint(CoinSound, GameObject.Find("RCCMainCamera").transform.position);
        FlashText(LevelScoreTxt);
        yield return new WaitForSeconds(1.25f);
        CrateBonusTxt.text = (string)parms[1];
        AudioSource.PlayClipAtPoint(CoinSound, GameObject.Find("RCCMainCamera").transform.position);
        FlashText(CrateBonusTxt);
        yield return new WaitForSeconds(1.25f);
        TotalScoreTxt.text = (string)parms[2];
        AudioSource.PlayClipAtPoint(CoinSound, GameObject.Find("RCCMainCamera").transform.position);
        FlashText(TotalScoreTxt);

        yield return new WaitForSeconds(1.25f);
        TotalCashTxt.DOText((int)parms[3] + " $", 1);
        AudioSource.PlayClipAtPoint(CoinSound, GameObject.Find("RCCMainCamera").transform.position);
        FlashText(TotalCashTxt);

		// The logged path ends with the total string, e.g. Level/<panel level>/finished/1312 $.
		GlobalsSingleton.Instance.LogPage("Level/" + GlobalsSingleton.Instance.CurrentPanelLevel + "/finished/" + (string)parms[2]);
    }


    /// <summary>
    /// affiche la publicité vidéo 
    /// </summary>
    public void ShowRewardedAd()
    {
        // The button is hidden before the readiness check, so it disappears even when no ad is
        // ready and nothing plays.
        BtDouble.SetActive(false);
        if (Advertisement.IsReady("rewardedVideo"))
        {
			ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
			// Game time stops while the ad plays; HandleShowResult restarts it for every result.
			Time.timeScale = 0f;
        }

    }

    void HandleShowResult(ShowResult result)
    {
        Time.timeScale = 1f;

        switch (result) {
            case ShowResult.Finished:

                // Doubling then adding half back credits the original score once more: 1312 shows
                // as 2624 $ and PlayerCash gains another 1312.
                ScoreToDouble = ScoreToDouble + ScoreToDouble;

                FlashText(TotalScoreTxt);

                AudioSource.PlayClipAtPoint (CoinSound, GameObject.Find ("RCCMainCamera").transform.position);
                TotalScoreTxt.text = ScoreToDouble + " $";

                // Built before PlayerCash changes on the next lines, so the text matches the
                // balance saved below.
                TotalCashTxt.DOText ( GlobalsSingleton.Instance.PlayerCash + ScoreToDouble / 2 + "  $ " , 1);
                FlashText(TotalCashTxt);

                AudioSource.PlayClipAtPoint (CoinSound, GameObject.Find ("RCCMainCamera").transform.position);
                GlobalsSingleton.Instance.PlayerCash += ScoreToDouble / 2;
                GlobalsSingleton.Instance.SaveProgress ();

                AudioSource.PlayClipAtPoint (CoinSound, GameObject.Find ("RCCMainCamera").transform.position);
                break;
            case ShowResult.Skipped:
              
                break;
            case ShowResult.Failed:
                Debug.LogError ("The ad failed to be shown.");
                break;
        }


    }



    public void RateGame()
    {

        Prime31.EtceteraAndroid.openReviewPageInPlayStore(false);
    }


    void FlashText(Text _text  )
    {
        // The current color is kept so the text turns red over 1.25 s and then returns to it over
        // 0.25 s.
        Color baseColor = _text.color;

        _text.DOColor(Color.red , 1.25f)
            .SetEase (Ease.Flash).OnComplete(() => { _text.DOColor(baseColor , .25f).SetEase( Ease.Flash); });
  
        }


}
