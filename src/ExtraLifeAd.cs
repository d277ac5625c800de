using UnityEngine;

public class ExtraLifeAd : MonoBehaviour
{
    public bool yesPressed = false;

	// Use this for initialization
	void Start ()
    {

    }

    //when an ad response occurs the prompt is moved to the center of the screen and this methods are called
    public void YesWasPressed()
    {
        yesPressed = true;
        // Both buttons clear the flag. yesPressed keeps the choice for whoever reads it.
        SavedGameData.instance.AdPromtIsActive = false;
    }

    public void NoWasPressed()
    {
        yesPressed = false;
        SavedGameData.instance.AdPromtIsActive = false;
    }

    public void MoveToCenter()
    {
        //reset prompt to center
        this.transform.localPosition = new Vector3(0, 0, 0);
        // localPosition zero puts the prompt at its parent's center.
        SavedGameData.instance.AdPromtIsActive = true;
    }
}
