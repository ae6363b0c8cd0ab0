/*
 * Plays a four-panel story intro. Each panel's caption is localized, then panels slide into place
 * one after another with four seconds between them. Four seconds after the last panel, it posts
 * MovieStage1Finish and destroys itself. A click button lets the player skip ahead: a click during
 * a panel's wait stops that wait, slides the panel in within half a second and starts the next
 * step. The currentImage field, which each step sets as it begins, decides what a click does.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using DG.Tweening;
public class PlotAnimation : MonoBehaviour {

    Transform image1;
    Transform image2;
    Transform image3;
    Transform image4;
    Button clickButton;
    Text StoryText1;
    Text StoryText2;
    Text StoryText3;
    Text StoryText4;
    CurrentImage currentImage;
    enum CurrentImage
    {
        Image1,Image2,Image3,Image4,destroy
    }
	// Use this for initialization
	void Start () {
        image1 = transform.Find("Image1");
        image2 = transform.Find("Image2");
        image3 = transform.Find("Image3");
        image4 = transform.Find("Image4");
        clickButton = transform.Find("ClickButton").GetComponent<Button>();
        StoryText1 = transform.Find("Image1/Text").GetComponent<Text>();
        StoryText2 = transform.Find("Image2/Text").GetComponent<Text>();
        StoryText3 = transform.Find("Image3/Text").GetComponent<Text>();
        StoryText4 = transform.Find("Image4/Text").GetComponent<Text>();
        StoryText1.text = LTLocalization.GetText("95");
        StoryText2.text = LTLocalization.GetText("96");
        StoryText3.text = LTLocalization.GetText("97");
        StoryText4.text = LTLocalization.GetText("98");
        clickButton.onClick.AddListener(QuickChangeImage);
        StartCoroutine(ShowImage1());
	}

    void QuickChangeImage()
    {
        // Image1 has no case because ShowImage1 starts ShowImage2 in the same frame, which sets
        // currentImage to Image2 before its first yield.
        switch (currentImage)
        {
            case CurrentImage.Image2:
                // Stopping by name works here because ShowImage2, ShowImage3 and ShowImage4 are
                // always started with string names. StopCoroutine(string) only stops coroutines
                // that were started that way.
                StopCoroutine("ShowImage2");
                image2.DOMoveX(0, 0.5f);
                StartCoroutine("ShowImage3");
                break;
            case CurrentImage.Image3:
                StopCoroutine("ShowImage3");
                image3.DOMoveY(0, 0.5f);
                StartCoroutine("ShowImage4");
                break;
            case CurrentImage.Image4:
                // This is set before the closing wait starts, so a further click takes the destroy
                // branch and skips the remaining four seconds.
                currentImage = CurrentImage.destroy;
                StopCoroutine("ShowImage4");
                image4.DOMoveX(0, 0.5f);
                StartCoroutine("QuitPlotAnimation");
                break;
            case CurrentImage.destroy:
                Debug.Log("click");
                StartCoroutine("QuitPlotAnimationImmediately");
                break;
        }
    }

    IEnumerator ShowImage1()
    {
        currentImage = CurrentImage.Image1;
        // The first panel is placed directly with no tween.
        image1.localPosition = Vector3.zero;
        StartCoroutine("ShowImage2");
        yield return null;
    }
    IEnumerator ShowImage2()
    {
        currentImage = CurrentImage.Image2;
        // Each step waits four seconds, then slides its panel to zero over one second and starts
        // the next step.
        yield return new WaitForSeconds(4);
        image2.DOLocalMoveX(0, 1);
        StartCoroutine("ShowImage3");
    }

    IEnumerator ShowImage3()
    {
        currentImage = CurrentImage.Image3;
        yield return new WaitForSeconds(4);
        image3.DOLocalMoveY(0, 1);
        StartCoroutine("ShowImage4");
    }
    IEnumerator ShowImage4()
    {
        currentImage = CurrentImage.Image4;
        yield return new WaitForSeconds(4);
        image4.DOLocalMoveX(0, 1);
        // This is started from the IEnumerator rather than by name, and it adds a final
        // four-second wait before the intro ends.
        StartCoroutine(QuitPlotAnimation());
    }

    IEnumerator QuitPlotAnimation()
    {
        yield return new WaitForSeconds(4);
        Singleton<XJEventManager>.Instance.PostNotification(XJEventType.MovieStage1Finish, this, EventArgs.Empty);
        Destroy(this.gameObject);
        yield return null;
    }

    IEnumerator QuitPlotAnimationImmediately()
    {
        // Both quit paths post MovieStage1Finish and then destroy this object; the only difference
        // between them is the four-second wait.
        Singleton<XJEventManager>.Instance.PostNotification(XJEventType.MovieStage1Finish, this, EventArgs.Empty);
        Destroy(this.gameObject);
        yield return null;
    }
}
