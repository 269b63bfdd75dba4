/*
 * Fades the attached Image in toward half opacity while play is on, then fades it out at twice
 * that rate once GameManager.goToMenu is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class DeathPanelController : MonoBehaviour {

    public float fadeInSpeedDeathPanel;

    Image deathPanel;

    float deathPanelA;

	// Use this for initialization
	void Start () {
        deathPanel = GetComponent<Image>();
    }
	
	// Update is called once per frame
	void Update () {

        //Show deth panel
        if (GameManager.goToMenu == false) { 
            // The check runs before the add, so alpha can end one step above 0.5; at 0.49, with
            // speed 2 and a 0.02 s frame, it lands at 0.53.
            if (deathPanelA <= 0.5) {
                deathPanelA = deathPanelA + fadeInSpeedDeathPanel * Time.deltaTime;
                deathPanel.color = new Color(deathPanel.color.r, deathPanel.color.g, deathPanel.color.b, deathPanelA);
            }
        }

        //Fade out deth panel
        if (GameManager.goToMenu == true) {
            deathPanelA = deathPanelA - fadeInSpeedDeathPanel * 2 * Time.deltaTime;
            deathPanel.color = new Color(deathPanel.color.r, deathPanel.color.g, deathPanel.color.b, deathPanelA);
        }
    }
}
