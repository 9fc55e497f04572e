/*
 * Copies the score, the multiplier and the point values from controlcube's maincontrol into the UI
 * texts every frame; for example, it shows "Multiplier x2" while the hero is on the right lane.
 */
using UnityEngine;
using UnityEngine.UI;

public class mainui : MonoBehaviour {
    public GameObject controlcube;
    public Text scoretext;
    public Text multipliertext;
    public Text forjumptext;
    public Text fornextcartext;

    // Update is called once per frame
    void Update () {
        scoretext.text = controlcube.GetComponent<maincontrol>().score.ToString();
        multipliertext.text = "Multiplier x" + controlcube.GetComponent<maincontrol>().multiplier.ToString();
        forjumptext.text = "Jump +" + controlcube.GetComponent<maincontrol>().givescorejump.ToString();
        fornextcartext.text = "Car jump +" + controlcube.GetComponent<maincontrol>().givescorenextcar.ToString();
    }
}
