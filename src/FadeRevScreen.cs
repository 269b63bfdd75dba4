/*
 * Fades an Image or a Text on the same object, as isImage picks, following GameManager.goToMenu:
 * alpha rises at speed per second during play and falls 25 times faster once the return to the
 * menu starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeRevScreen : MonoBehaviour {

    public float speed;
    public bool isImage;

    float m_alpha;

	// Use this for initialization
	void Start ()
    {
        m_alpha = 0;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (GameManager.goToMenu == false)
        {
            // m_alpha has no cap here and keeps rising each frame, so the fade-out starts from
            // whatever value it reached.
            m_alpha = m_alpha + speed * Time.deltaTime;
            if(isImage == true)
            {
                this.GetComponent<Image>().color = new Color (this.GetComponent<Image>().color.r, this.GetComponent<Image>().color.g, this.GetComponent<Image>().color.b, m_alpha);
            }

            else
            {
                this.GetComponent<Text>().color = new Color(this.GetComponent<Text>().color.r, this.GetComponent<Text>().color.g, this.GetComponent<Text>().color.b, m_alpha);
            }
        }
        
        else if (GameManager.goToMenu == true)
        {
            // With speed 1 this removes 25 alpha per second, so an element at alpha 1 clears in
            // about 0.04 s.
            m_alpha = m_alpha - (speed * 25 * Time.deltaTime);
            if (isImage == true)
            {
                this.GetComponent<Image>().color = new Color(this.GetComponent<Image>().color.r, this.GetComponent<Image>().color.g, this.GetComponent<Image>().color.b, m_alpha);
            }

            else
            {
                this.GetComponent<Text>().color = new Color(this.GetComponent<Text>().color.r, this.GetComponent<Text>().color.g, this.GetComponent<Text>().color.b, m_alpha);
            }
        }
    }
}
