/*
 * Decides whether to show a rewarded video and gives the reward when it ends. Awake pings a fixed
 * host for up to 10 seconds, then StartAdLoading checks the saved ad-removal purchase and either
 * requests an ad or sets NoAds. A home-menu instance (StartOfGame) waits with no time limit for
 * the ad to load. An in-game instance asks at once, and HandleShowResult then sets lives and
 * restarts the player.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UnityAds : MonoBehaviour {
    public bool StartOfGame;
    public bool AdisReadyToPlay;
    public bool NoAds;

    NoConnectionFound _noConnectionFound;
    bool ConnectedToNetwork;
    Image myImage;
    Player _player;

    void Awake()
    {
        StartCoroutine(CheckConnection());

    }

    void StartAdLoading()
    {
        // Without SavedGameData nothing is loaded, and NoAds keeps whatever value it was given in
        // the inspector.
        if (SavedGameData.instance != null)
        {
            if (SavedGameData.instance.AdRemovePurchased < 1)
            {
                // The first home-menu load only sets the shared StartOfGame flag. Later loads show
                // an ad when TimesAtHomeMenu has fallen below 1, and reset it to 3.
                if (StartOfGame)
                {
                    // The no-connection panel is looked up while it is still active, because
                    // FindObjectOfType skips inactive objects. It is then hidden until GetAdd
                    // needs it.
                    _noConnectionFound = FindObjectOfType<NoConnectionFound>();
                    _noConnectionFound.gameObject.SetActive(false);
                    myImage = GetComponent<Image>();
                    if (!BetterSoundManager.instance.StartOfGame)
                    {
                        BetterSoundManager.instance.StartOfGame = true;
                    }
                    else
                    {
                        if (BetterSoundManager.instance.TimesAtHomeMenu < 1)
                        {
                            BetterSoundManager.instance.TimesAtHomeMenu = 3;
                            GetAdd();
                        }
                    }
                }
                else
                {
                    // myImage is assigned only here and in the home-menu branch, so ShowRewardedAd
                    // relies on StartAdLoading having run first.
                    _player = FindObjectOfType<Player>();
                    myImage = GetComponent<Image>();
                    GetAdd();
                }
            }
            else
            {
                print("NO ADS!!");
                NoAds = true;
            }
        }
    }

    IEnumerator CheckConnection()
    {
        string internetAvailableText = string.Empty;

        float startTime = Time.timeSinceLevelLoad;
        Ping ping = new Ping("8.8.8.8");

        while (true)
        {
            internetAvailableText = "Checking network...";

            // A finished ping counts as connected. If 10 seconds pass first, the game is treated
            // as offline. Either way StartAdLoading runs exactly once.
            if (ping.isDone)
            {
                internetAvailableText = "Network available.";
                ConnectedToNetwork = true;
                StartAdLoading();
                yield break;
            }

            if (Time.timeSinceLevelLoad - startTime > 10)
            {
                internetAvailableText = "No network.";
                ConnectedToNetwork = false;
                StartAdLoading();
                yield break;
            }

            yield return new WaitForEndOfFrame();
        }
    }

    public void GetAdd ()
    {
        if (ConnectedToNetwork)
        {
            Advertisement.Initialize("video");
            StartCoroutine(InitAdvertisement());
        }
        else
        {
            // The panel is only found on the home menu, so an offline request made in game does
            // nothing.
            if (_noConnectionFound != null)
            {
                _noConnectionFound.gameObject.SetActive(true);
                _noConnectionFound.MoveToCenter();
            }
        }    
    }

    IEnumerator InitAdvertisement()
    {
        AdisReadyToPlay = false;
        //check if ad ready 
        while (!Advertisement.isInitialized || !Advertisement.IsReady())

        {
            // Polls twice a second with no time limit. Only the home menu then shows the ad on its
            // own.
            yield return new WaitForSeconds(0.5f);
        }
        AdisReadyToPlay = true;
        if (StartOfGame)
        {
            ShowRewardedAd();
        }
    }
    public void WatchAdDuringGame() {
        StartCoroutine(InitAdvertisementDuringGame());
    }
    public IEnumerator InitAdvertisementDuringGame()
    {
        AdisReadyToPlay = false;
        Advertisement.Initialize("rewardedVideo");
        float startTime = Time.timeSinceLevelLoad;
        //check if ad ready; after 10 s without one (no network) it is shown anyway and reports Failed
        while ((!Advertisement.isInitialized || !Advertisement.IsReady()) && Time.timeSinceLevelLoad - startTime <= 10)
        {
            print("NO VIDEO");
            yield return new WaitForSeconds(0.5f);
        }
        AdisReadyToPlay = true;
        ShowRewardedAd();
    }

    public void ShowRewardedAd() {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            // The image is enabled before the ad and disabled again by HandleShowResult.
            myImage.enabled = true;
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            myImage.enabled = true;
            Advertisement.Show("rewardedVideo", options);
        }
    }

    void HandleShowResult(ShowResult result){
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                // A finished ad sets lives to 1 and resets the home-menu counter to 3. In game,
                // the player is looked up again if needed and then restarted.
                if (myImage != null)
                {
                    myImage.enabled = false;
                }
                //give reward
                if (ReSpawnManager.instance != null) {
                    ReSpawnManager.instance.Lives = 1;
                    BetterSoundManager.instance.TimesAtHomeMenu = 3;

                    if (!StartOfGame)
                    {
                        if (_player == null)
                        {
                            _player = FindObjectOfType<Player>();
                        }
                        _player.StartGameAfterAd();
                    }
                }
                break;
            // A skipped or failed ad gives 3 lives but returns the player to the default position; on
            // the home menu, where there is no player, it only hides the image as a finished one does.
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                if (StartOfGame)
                {
                    myImage.enabled = false;
                    break;
                }
                ReSpawnManager.instance.currentCheckPoint = ReSpawnManager.instance.defultPosition;
                ReSpawnManager.instance.Lives = 3;
                _player.StartGameAfterAd();
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                if (StartOfGame)
                {
                    myImage.enabled = false;
                    break;
                }
                ReSpawnManager.instance.currentCheckPoint = ReSpawnManager.instance.defultPosition;
                ReSpawnManager.instance.Lives = 3;
                _player.StartGameAfterAd();
                break;
        }
    }
}
