/*
 * Counts the static value down by one per second from startValue and shows it in the attached
 * Text. When it reaches zero it raises timerZero, which GameManager clears before calling
 * SkipRevScreen.
 */
using UnityEngine;
using UnityEngine.UI;

public class RevTimer : MonoBehaviour {

    public float startValue;

    public static float value;

    //Chek if timer is at zero
    public static bool timerZero;
    
    Text m_Text;

    float timer;

    bool start;
	// Use this for initialization
	void Start ()
    {
        start = true;

        m_Text = GetComponent<Text>();

        value = startValue;

        timer = 1;

        timerZero = false;
    }
	
	// Update is called once per frame
	void Update ()
    {
        m_Text.text = "" + value;

        timer = timer - 1 * Time.deltaTime;

        // For example, a startValue of 5 reaches zero after about five seconds.
        if (timer <= 0)
        {
            timer = 1;
            value = value - 1;
        }

        // Only the first time the value reaches zero pins it to 0 and sets timerZero.
        if(start == true)
        {
            if (value <= 0)
            {
                start = false;
                value = 0;
                timerZero = true;
            }
        }

    }
}
