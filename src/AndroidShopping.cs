/*
 * Logs, then forwards a no-ads purchase request to the shared AndroidIAP instance.
 */
using UnityEngine;

public class AndroidShopping : MonoBehaviour {

	// Use this for initialization
	void Start () {
        print("LOL O KOK OK OK OK KO");
	}

    public void BuyNoAds()
    {
        print("ADS BE GONE!");
        AndroidIAP.instance.BuyNoAds();
    }
}
