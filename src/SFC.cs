/*
 * Drives the challenge select screen. Start colors each of the four challenge labels red or green
 * from the C1W to C4W flags that PlayerController saves when a challenge is won. Each button
 * handler turns on fadeImage and then loads a scene after a 0.9 s wait. Start hides that image, so
 * it only covers the screen during a transition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SFC : MonoBehaviour
{
    //Fade out image, for levels.
    public GameObject fadeImage;

    //Challenge texts color to tell you if u won to not
    public Text c1Text;
    public Text c2Text;
    public Text c3Text;
    public Text c4Text;

    float c1Won;
    float c2Won;
    float c3Won;
    float c4Won;

    // Use this for initialization
    void Start ()
    {
        fadeImage.SetActive(false);

        c1Won = PlayerPrefs.GetFloat("C1W", 0);

        // Values other than 0 or 1 leave the label's color unchanged.
        if (c1Won == 0)
        {
            c1Text.color = Color.red;
        }
        else if (c1Won == 1)
        {
            c1Text.color = Color.green;
        }

        c2Won = PlayerPrefs.GetFloat("C2W", 0);

        if (c2Won == 0)
        {
            c2Text.color = Color.red;
        }
        else if (c2Won == 1)
        {
            c2Text.color = Color.green;
        }

        c3Won = PlayerPrefs.GetFloat("C3W", 0);

        if (c3Won == 0)
        {
            c3Text.color = Color.red;
        }
        else if (c3Won == 1)
        {
            c3Text.color = Color.green;
        }

        c4Won = PlayerPrefs.GetFloat("C4W", 0);

        if (c4Won == 0)
        {
            c4Text.color = Color.red;
        }
        else if (c4Won == 1) 
        {
            c4Text.color = Color.green;
        }
        Debug.Log(c3Won);
    }
	
    //Go back to main menu.
    public void BackToMenu()
    {
        fadeImage.SetActive(true);
        // The string must match the iterator's method name, so renaming one without the other
        // stops the scene load.
        StartCoroutine("FadeMenu");
    }
    IEnumerator FadeMenu()
    {
        yield return new WaitForSeconds(0.9f);
        // The wait runs before the load, so the enabled fade image stays up for 0.9 s.
        SceneManager.LoadScene("Scene_Game");
    }

    //////////////////////////////////////////////////////////////////
    //Challenges.
    public void C1()
    {
        // C1 to C4 follow the same pattern and differ only in the scene they load.
        fadeImage.SetActive(true);
        StartCoroutine("C1FADE");
    }

    IEnumerator C1FADE()
    {
        yield return new WaitForSeconds(0.9f);
        SceneManager.LoadScene("Scene_C1");
    }

    public void C2()
    {
        fadeImage.SetActive(true);
        StartCoroutine("C2FADE");
    }

    IEnumerator C2FADE()
    {
        yield return new WaitForSeconds(0.9f);
        SceneManager.LoadScene("Scene_C2");
    }

    public void C3()
    {
        fadeImage.SetActive(true);
        StartCoroutine("C3FADE");
    }

    IEnumerator C3FADE()
    {
        yield return new WaitForSeconds(0.9f);
        SceneManager.LoadScene("Scene_C3");
    }

    public void C4()
    {
        fadeImage.SetActive(true);
        StartCoroutine("C4FADE");
    }

    IEnumerator C4FADE()
    {
        yield return new WaitForSeconds(0.9f);
        SceneManager.LoadScene("Scene_C4");
    }
}
