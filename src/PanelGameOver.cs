/*
 * Shows the game-over panel with score texts. Awake keeps the background's colour but makes it
 * transparent. OpenGameOverPanel scales the panel in and then fades the background to half alpha,
 * while the home button stays locked until the animation is over.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using UnityEngine.Advertisements;
using DG.Tweening;

public class PanelGameOver : MonoBehaviour
{
    [SerializeField]
    Text txtScore;
    [SerializeField]
    Text txtBestScore;
    [SerializeField]
    Image pnlBackImg;
    [SerializeField]
    Button btnHome;

    Color originC;

    void Awake()
    {
        // The original RGB is kept so the fade changes only alpha.
        originC = pnlBackImg.color;
        pnlBackImg.color = new Color(originC.r, originC.g, originC.b, 0);
    }

    public void SetTextGameOverPanel(string score, string bestScore)
    {
        txtScore.text = score;
        txtBestScore.text = bestScore;
    }

    public void OpenGameOverPanel()
    {
        gameObject.SetActive(true);
        btnHome.interactable = false;
        // The 0.8 s wait outlasts the 0.75 s sequence below, so home unlocks after the animation
        // ends.
        StartCoroutine(InteractableButtonHome());

        // The panel first grows from 0.7 to its own scale over 0.5 s, then the background fades to
        // alpha 0.5 over 0.25 s.
        DOTween.Sequence()
            .Append(transform.DOScale(new Vector3(.7f, .7f, 1), .5f).From())
            .Append(pnlBackImg.DOFade(.5f, .25f));
    }

    void ActiveSocialButtons()
    {
        SocialController.Instance.OpenMenu();
    }

    IEnumerator InteractableButtonHome()
    {
        yield return new WaitForSeconds(.8f);
        btnHome.interactable = true;
    }
}
