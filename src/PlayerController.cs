using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

/// <summary>
/// Rotates the pointer, checks taps against the segment under hitOrgin, and runs both endless and
/// challenge modes.
/// </summary>
public class PlayerController : MonoBehaviour {

    [HideInInspector]
    public bool isRight;

    //For the challenge game mode
    public bool isChallenge;
    public bool isDeadC;
    public bool startFadeC;
    public float challengeScore;
    public float cScoreNeedToWin;
    public Text challengeScoreText;

    public GameObject challengeFader;
    public GameObject winTextC;

    //for challenges information
    public bool isChallenge1;
    public bool isChallenge2;
    public bool isChallenge3;
    public bool isChallenge4;
    /// <summary>
    /// Challenge results are stored as floats, 1 for won and 0 otherwise, and read by SFC.
    /// </summary>
    float c1Won;
    float c2Won;
    float c3Won;
    float c4Won;

    //What we also need to rotate.
    [Header("What we also need to rotate.")]
    public GameObject backGround;

    //All colors that we can be.
    [Header("Colors that we can be.")]
    public Color[] colors;

    //Variables
    [Header("Where we shoot a ray to.")]
    public Transform hitOrgin;
    public static int colorId;

    [Header("Score Text")]
    public Text scoreText;

    [Header("Flash")]
    public GameObject flash;

    [Header("Shot Sound")]
    public AudioSource shot;

    //Set up for olso
    SpriteRenderer sr;
    float myRot_Z;
    public Transform rotTarget;
    public static bool goToMenuPlayer;

    //Find change colors.
    void Start()
    {
        //Initialize add
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);

        //for challenges information
        c1Won = PlayerPrefs.GetFloat("C1W", 0);
        c2Won = PlayerPrefs.GetFloat("C2W", 0);
        c3Won = PlayerPrefs.GetFloat("C3W", 0);
        c4Won = PlayerPrefs.GetFloat("C4W", 0);

        isDeadC = false;
        startFadeC = false;
        sr = GetComponent<SpriteRenderer>();

        //If the game mode is challenge.
        if (isChallenge == false)
        {
            colorId = 0;
        }
        else
        {
            // Challenges 1 to 3 pick a starting colour; challenge 4 keeps whatever colorId the
            // static still holds.
            if (isChallenge1 == true)
            {
                colorId = 7;
            }

            else if(isChallenge2 == true || isChallenge3 == true)
            {
                colorId = 1;
            }
            challengeFader.SetActive(false);
            winTextC.SetActive(false);
        }
            sr.color = colors[colorId];

        //Desable flash 
        flash.SetActive(false);
    }

    void Update()
    {
        if (isChallenge == false)
        {
            //Start game
            //Ray res for handel if we touch.
            RaycastHit2D hitInfo;
            if (GameManager.hasStarted == true)
            {
                //Ray res variables.
                hitInfo = Physics2D.Raycast(hitOrgin.position, Vector2.zero);

                if (GameManager.isRevScreen == false)
                {
                    //Cheak finger of collision.
                    if (Input.GetMouseButtonDown(0))
                    {
                        //The Ray res touchd.
                        if (hitInfo.collider != null)
                        {
                            if (colorId == hitInfo.transform.GetComponent<ColorController>().myId)
                            {
                                //Win.
                                Win();
                            }

                            else
                            {
                                //lose
                                Lose();
                            }
                        }
                    }

                    //Rotate ourself
                    transform.rotation = Quaternion.Euler(0, 0, myRot_Z);

                    //Rptate our background
                    backGround.transform.rotation = Quaternion.Euler(0, 0, -myRot_Z / 1.5f);

                    //Rotate left and right.
                    if (isRight == true)
                    {
                        // Speed is added per frame, not scaled by deltaTime, so rotation rate
                        // depends on frame rate.
                        myRot_Z = myRot_Z + GameManager.playerRotSpeed;
                    }
                    else
                    {
                        myRot_Z = myRot_Z - GameManager.playerRotSpeed;
                    }
                    
                    //Change sore color to our color.
                    scoreText.color = colors[colorId];

                }
            }

            //Menu
            //Go to main menu
            if (GameManager.goToMenu == true)
            {
                // When returning to the menu, the pointer resets to colour 0 and turns toward
                // rotTarget.
                colorId = 0;
                sr.color = colors[colorId];
                //Rotate sks backgound.
                backGround.transform.rotation = Quaternion.Euler(0, 0, -23);

                //Calculate the rotate amount.
                Vector3 vectorToTarget = rotTarget.position - transform.position;
                float speed = 1.75f * Time.deltaTime;
                Vector3 res = Vector3.RotateTowards(transform.forward, vectorToTarget, speed, 0);
                Debug.DrawRay(transform.position, res, Color.red);

                transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, res.z));
            }
        }
        else
        {
            //Challenge game mode.
            //Cheak if we died.
            if (isDeadC==false)
            {
                RaycastHit2D hitInfo;
                //Ray res variables.
                hitInfo = Physics2D.Raycast(hitOrgin.position, Vector2.zero);

                if (GameManager.isRevScreen == false)
                {
                    //Cheak finger of collision.
                    if (Input.GetMouseButtonDown(0))
                    {
                        //The Ray res touchd.
                        if (hitInfo.collider != null)
                        {
                            if (colorId == hitInfo.transform.GetComponent<ColorController>().myId)
                            {
                                //Win.
                                Win();
                            }

                            else
                            {
                                //lose
                                Lose();
                            }
                        }
                    }

                    //Rotate ourself
                    transform.rotation = Quaternion.Euler(0, 0, myRot_Z);

                    //Rptate our background
                    backGround.transform.rotation = Quaternion.Euler(0, 0, -myRot_Z / 1.5f);

                    //Rotate left and right.
                    if (isRight == true)
                    {
                        // Challenge rotation runs at a fixed 4.5 degrees per frame, independent of
                        // score.
                        myRot_Z = myRot_Z + 4.5f;
                    }
                    else
                    {
                        myRot_Z = myRot_Z - 4.5f;
                    }
                    //Change sore color to our color.
                    scoreText.color = colors[colorId];
                }

                //Cheak if we reached winning score.
                if (challengeScore == cScoreNeedToWin)
                {
                    if (isChallenge1 == true)
                    {
                        c1Won = 1;
                    }

                    if (isChallenge2 == true)
                    {
                        c2Won = 1;
                    }

                    if (isChallenge3 == true)
                    {
                        c3Won = 1;
                    }

                    if (isChallenge4 == true)
                    {
                        c4Won = 1;
                    }

                    winTextC.SetActive(true);
                    StartCoroutine("FadeToChallenges");

                    //End the round.
                    isDeadC = true;
                }
            }
            //Fade if we died.
            if(startFadeC == true)
            {
                challengeFader.SetActive(true);
            }
        }
    }

    //When we win.
    void Win()
    {
        //Change left and right
        if(isRight == true)
        {
            // Each correct tap reverses the spin direction.
            isRight = false;
        }
        else
        {
            isRight = true;
        }

        //Add to score
        if (isChallenge == false)
        {
            GameManager.score++;

            //Add speed to game
            if (GameManager.score <= 14)
            {
                GameManager.playerRotSpeed = GameManager.playerRotSpeed + 0.1f;
            }

            else
            {
                GameManager.playerRotSpeed = GameManager.playerRotSpeed + 0.025f;
            }
            
            //Change color.
            colorId = Random.Range(0, 6);
            sr.color = colors[colorId];

            //Show flash
            StartCoroutine(ShowFlashDisalbeFlash());
        }
        else
        {
            //Cheak if we need to chnge color for ch3
            if (isChallenge4 == false)
            {
                //Show and disalbe flash.
                StartCoroutine(ShowFlashDisalbeFlash());

                //Add score and sow text.
                challengeScore = challengeScore + 1;
                challengeScoreText.text = "" + challengeScore + "/" + cScoreNeedToWin;

                //Change color if we need to
                if (isChallenge2 == true || isChallenge3 == true)
                {
                    // Challenges 2 and 3 draw only from colours 1 to 3.
                    colorId = Random.Range(1, 4);
                    sr.color = colors[colorId];
                }
            }
            else
            {
                //Add score and sow text.
                challengeScore = challengeScore + 1;
                challengeScoreText.text = "" + challengeScore + "/" + cScoreNeedToWin;

                //Cahnge colors
                colorId = Random.Range(0, 6);
                sr.color = colors[colorId];

                //Show flash
                StartCoroutine(ShowFlashDisalbeFlash());
            }
        }
    }

    IEnumerator ShowFlashDisalbeFlash()
    {
        flash.SetActive(true);
        shot.Play();
        yield return new WaitForSeconds(0.1f);
        flash.SetActive(false);
        shot.Stop();
    }

    void Lose()
    {
        //When we lose we need to pause and do a few things.
        if (isChallenge == false)
        {
            Debug.Log("Lost");
            Debug.Log(colorId);
            StartCoroutine(ShowFlashDisalbeFlash());

            //Rev stuff
            if (GameManager.dieMenu == false)
            {
                // The first loss opens the revive screen; after a revive, a loss goes straight
                // back to the menu.
                GameManager.isRevScreen = true;
            }
            else
            {
                goToMenuPlayer = true;
            }
        }

        else
        {
            //In the challenge mode
            //Show Flash.
            StartCoroutine(ShowFlashDisalbeFlash());

            //Do the ad.
            isDeadC = true;

            if (Advertisement.IsReady())
            {
                var options = new ShowOptions { resultCallback = HandelAd };
                Advertisement.Show("video", options);
            }
            else
            {
                StartCoroutine("FadeToChallenges");
            }
        }
    }
    
    /// <summary>
    /// Every ad result returns to the challenge list, so watching an ad gives no revive here.
    /// </summary>
    void HandelAd(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Failed:
            StartCoroutine("FadeToChallenges");
            break;

            case ShowResult.Skipped:
            StartCoroutine("FadeToChallenges");
            break;

            case ShowResult.Finished:
            StartCoroutine("FadeToChallenges");
            break;
        }
    }

    //Fade to challenge scene
    IEnumerator FadeToChallenges()
    {
        startFadeC = true;
        yield return new WaitForSeconds(0.85f);
        SceneManager.LoadScene("Scene_Challanges");
    }

    /// <summary>
    /// Writes challenge results on scene unload; a win counts only once this runs.
    /// </summary>
    void OnDestroy()
    {
        PlayerPrefs.SetFloat("C1W", c1Won);
        PlayerPrefs.SetFloat("C2W", c2Won);
        PlayerPrefs.SetFloat("C3W", c3Won);
        PlayerPrefs.SetFloat("C4W", c4Won);
        PlayerPrefs.Save();
    }
}
