/*
 * Animates a tap-to-start Text. Before the game starts, it pulses the font size up and down one
 * point per step. Once GameManager.hasStarted is set, it stops the title's Animator and fades this
 * text and titleText out. It fades them back in when goToMenu is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class TapToStartAnimScript : MonoBehaviour {

    public float animSpeed;

    public float waitBetweenIntervals;

    //if state is not started.
    public Text titleText;

    //Vars
    float intervalsTimer;

    Text me;

    int size;

    bool incress;

    float timerToIncress;

    float a;

	// Use this for initialization
	void Start ()
    {
        intervalsTimer = waitBetweenIntervals;

        me = GetComponent<Text>();
        // The font size set in the inspector is the baseline, and size moves away from it in whole
        // points.
        size = me.fontSize;

        timerToIncress = 1;

        a = 1;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // This writes the size from the previous frame, so a step change shows one frame late.
        me.fontSize = size;

        if (GameManager.hasStarted == false)
        {
            //Set  timers
            timerToIncress = timerToIncress - animSpeed * Time.deltaTime;

            // Both timers scale by animSpeed. With animSpeed 2 and waitBetweenIntervals 3,
            // direction flips every 1.5 s and size steps every 0.5 s, so about three points per
            // phase.
            intervalsTimer = intervalsTimer - animSpeed * Time.deltaTime;

            //Flip
            if (intervalsTimer <= 0)
            {
                intervalsTimer = waitBetweenIntervals;

                // incress defaults to false, so the first phase shrinks the text.
                if (incress == true)
                {
                    incress = false;
                }

                else
                {
                    incress = true;
                }
            }

            //Grow text
            if (incress == true)
            {
                if (timerToIncress <= 0)
                {
                    timerToIncress = 1;
                    size = size + 1;
                }
            }
            else
            {
                if (timerToIncress <= 0)
                {
                    timerToIncress = 1;
                    size = size - 1;
                }
            }
        }

        else
        {
            //Disable animator.
            titleText.gameObject.GetComponent<Animator>().enabled = false;
            if(GameManager.goToMenu == false)
            {
                if (a >= 0)
                {
               
                    // At 3.5 per second the fade takes about 0.29 s. The else branch then pins a
                    // to 0, so the later fade-in starts from zero.
                    a = a - 3.5f * Time.deltaTime;

                    me.color = new Color(me.color.r, me.color.g, me.color.b, a);

                    titleText.color = new Color(titleText.color.r, titleText.color.g, titleText.color.b, a);
                }

                else
                {
                    a = 0;
                }
            }
            else
            {
                a = a + 3.5f * Time.deltaTime;

                me.color = new Color(me.color.r, me.color.g, me.color.b, a);

                // titleText is forced to white here, while the fade-out kept its own RGB.
                titleText.color = new Color(1, 1, 1, a);
            }
        }

    }
}
