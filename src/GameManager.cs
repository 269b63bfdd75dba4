using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

/// <summary>
/// Owns the run state that other scripts read through statics, and persists last score, best score
/// and the ad counter.
/// </summary>
public class GameManager : MonoBehaviour {

    //WHen we want to return to main menu.
    public static bool goToMenu;

    //Score Texts
    public Text scoreText;
    public Text lastScoreText;
    public Text bestScoreText;

    public Text gunShopTitle;

    public Image gunShopImage;
    public Image gunShopCircleBackGround;
    public Image heartBackGround;

    //Set score color in menu
    Color menuScoreColor;

    //When can we start disablethe menu object
    bool canStartDisableMenu;

    //Speed or rotation
    public float startingPlayerRotSpeed;

    //When finger is touched.
    public GameObject tapToStartGo;

    //Cheakt if game is stasted yer
    public static bool hasStarted;

    //if first touch then start
    public GameObject startTapGo;

    //show variables
    public GameObject menuEffector;
    public GameObject newBest;
    public GameObject deathPanel;

    float highScore;
    float lastScore;
    float scoreMenu;
    public static float score;
    public static float playerRotSpeed;
    public static bool isRevScreen;

    //how offen to show a vedio
    public float adNeededToShowAd;
    
    //For smooth fad.
    float a_gameScore;
    float a_menuScore;

    //The number of question you neead to ask till you show an ad
    float adNumber;

    //In order to die in the menu
    public static bool dieMenu;

    //Fade out image.
    public GameObject fadeImage;

    // Use this for initialization
    void Start ()
    {
        //Fade out image.
        fadeImage.SetActive(false);

        // Statics survive a scene reload, so every flag is reset here each time Scene_Game loads.
        dieMenu = false;

        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);

        isRevScreen = false;

        //When first open game.
        hasStarted = false;

        //Set speed to starting speed.
        playerRotSpeed = startingPlayerRotSpeed;

        //disable death panel.
        deathPanel.SetActive(false);

        a_gameScore = 0;
        a_menuScore = 1;

        //Set score to 0.
        score = 0;

        //If the player is on the menu.
        goToMenu = false;

        //Cheak disale menu object
        canStartDisableMenu = true;

        //Enable menu objxt
        menuEffector.SetActive(true);

        //Cetch your prev score;
        scoreMenu = PlayerPrefs.GetFloat("LS", 0);

        //Cetch your highscore
        highScore = PlayerPrefs.GetFloat("HS", 0);

        //Disable and enable nwe best.
        if(scoreMenu == highScore && scoreMenu != 0)
        {
            newBest.SetActive(true);
        }

        else
        {
            newBest.SetActive(false);
        }

        //Load Ad number.
        adNumber = PlayerPrefs.GetFloat("AN", 0);

        //Cheak how many times you asked questions.
        adNumber = adNumber + 1;

        //Play ad and fade out hits of texts.
        if (adNumber == adNeededToShowAd)
        {
            // The counter resets even when no ad is ready, so that ad is skipped rather than
            // retried.
            adNumber = 0;
            
            //Show ad.
            if(Advertisement.IsReady())
            {
                Advertisement.Show("video");
                startTapGo.SetActive(false);
            }
        }

        //If we didnt show ad, show text.
        else
        {
            startTapGo.SetActive(true);
        }

    }
	
	// Update is called once per frame
	void Update () {

        if(hasStarted == true)
        {
            if(newBest.active  == true) { newBest.SetActive(false); }

            startTapGo.SetActive(false);

            //smoth increas size by zoom
            if (goToMenu == false)
            {
                // Zooms in to about 5.75 during play and back out to about 6.5 when returning to
                // the menu.
                if (Camera.main.orthographicSize > 5.75f)
                {
                    Camera.main.orthographicSize = Camera.main.orthographicSize - 10 * Time.deltaTime;
                }
            }

            //smoth decras size by zoom
            else
            {
                if (Camera.main.orthographicSize <= 6.5f)
                {
                    Camera.main.orthographicSize = Camera.main.orthographicSize + 10 * Time.deltaTime;
                }
            }

            //Disable game and enable menu
            if(goToMenu == false)
            {
                // The flag makes the menu-hiding coroutine start once per run instead of every
                // frame.
                if(canStartDisableMenu == true)
                {
                    canStartDisableMenu = false;
                    StartCoroutine("DisableMenuObj");
                }

                //Fade score in
                if (a_gameScore < 1.01f)
                {
                    a_gameScore = a_gameScore + 10 * Time.deltaTime;

                    scoreText.color = new Color(1, 1, 1, a_gameScore);
                }
            }

            //Enable menu 
            else
            {
                
                menuEffector.SetActive(true);

                //Fade score out.
                a_gameScore = a_gameScore - 10 * Time.deltaTime;

                scoreText.color = new Color(1, 1, 1, a_gameScore);

            }

            //activte state
            if(goToMenu == false)
            {
                lastScoreText.enabled = false;
                bestScoreText.enabled = false;

                gunShopCircleBackGround.enabled = false;
                gunShopImage.enabled = false;

                gunShopTitle.enabled = false;
            }

            //disable state
            else
            {
                lastScoreText.enabled = true;
                bestScoreText.enabled = true;

                gunShopCircleBackGround.enabled = true;
                gunShopImage.enabled = true;

                gunShopTitle.enabled = true;
            }
    
            //Score texts
            scoreText.text = "" + score;

            // Pads to three digits: 7 gives "Last Score: 007", 42 gives "Last Score: 042".
            if(score < 10)
            {
                lastScoreText.text = "Last Score: 00" + score;
            }

             if(score >= 10 && score < 100)
            {
                lastScoreText.text = "Last Score: 0" + score;
            }

            if(score >= 100)
            {
                lastScoreText.text = "Last Score: " + score;
            }
        }

        //Active and disave death panel.
        if(isRevScreen == true)
        {
            deathPanel.SetActive(true);
        }

        else
        {
            deathPanel.SetActive(false);
        }

        
        // Saved on destroy, so the score from the run that just ended becomes the next menu's last
        // score.
        lastScore = score;

        //Show menu texts
        if (hasStarted == false)
        {
            if (scoreMenu < 10)
            {
                lastScoreText.text = "Last Score: 00" + scoreMenu;
            }

            if (scoreMenu >= 10 && scoreMenu < 100)
            {
                lastScoreText.text = "Last Score: 0" + scoreMenu;
            }

            if (scoreMenu >= 100)
            {
                lastScoreText.text = "Last Score: " + scoreMenu;
            }
        }

        if (highScore < 10)
        {
            bestScoreText.text = "Best Score: 00" + highScore;
        }

        if (highScore >= 10 && highScore < 100)
        {
            bestScoreText.text = "Best Score: 0" + highScore;
        }

        if (highScore >= 100)
        {
            bestScoreText.text = "Best Score: " + highScore;
        }

        //Save new high score
        if(score > highScore) { highScore = score; }

        //if state start wile unity vedio is played.
        if (Advertisement.isShowing == false && hasStarted == false)
        {
            startTapGo.SetActive(true);
        }


        //Cheak if the rev puse timer got zero.
        if (RevTimer.timerZero == true)
        {
            RevTimer.timerZero = false;
            SkipRevScreen();
        }

        //Cheak if we lost the round in the menu.
        if(PlayerController.goToMenuPlayer == true)
        {
            PlayerController.goToMenuPlayer = false;
            SkipRevScreen();
        }
    }

    //When touch to play.
    public void StartGame()
    {
        if (hasStarted == false)
        {
            hasStarted = true;
        }
    }

    //Skip rev screen
    public void SkipRevScreen()
    {
        // Setting goToMenu starts every fade-out script before the 0.3 s reload.
        goToMenu = true;
        heartBackGround.enabled = false;
        StartCoroutine("StartSceneOver");
    }
    
    //Watch unity vedio and skip rev secreen
    public void SYSad()
    {
        if (Advertisement.IsReady())
        {
            var options = new ShowOptions { resultCallback = HandelAd };
            Advertisement.Show("rewardedVideo", options);
        }

    }

    /// <summary>
    /// A finished ad revives the run; dieMenu makes the next loss end it without another revive
    /// offer.
    /// </summary>
    void HandelAd(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
            isRevScreen = false;
            dieMenu = true;
            break;

            case ShowResult.Skipped:
            SkipRevScreen();
            break;

            case ShowResult.Failed:
            SkipRevScreen();
            break;
        }
    }
    
    //Go to challanfes
    public void GotoChallanges()
    {
        // The 0.9 s delay lets the fade image cover the screen before the scene changes.
        StartCoroutine("SceneFade");
        fadeImage.SetActive(true);
    }
    IEnumerator SceneFade()
    {
        yield return new WaitForSeconds(0.9f);
        SceneManager.LoadScene("Scene_Challanges");
    }

    //Return scene
    IEnumerator StartSceneOver()
    {
        yield return new WaitForSeconds(0.3f);
        SceneManager.LoadScene("Scene_Game");
    }

    //Set menu game object on and disable it
    IEnumerator DisableMenuObj()
    {
        yield return new WaitForSeconds(0.75f);
        menuEffector.SetActive(false);
    }

    //Save your data on the phone player prefs.
    void OnDestroy()
    {
        // Saves when the scene unloads, so a reload is what commits the scores.
        PlayerPrefs.SetFloat("LS", lastScore);
        PlayerPrefs.SetFloat("HS", highScore);

        PlayerPrefs.SetFloat("AN", adNumber);

        PlayerPrefs.Save();
    }
}
