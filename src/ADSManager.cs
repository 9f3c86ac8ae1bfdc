/*
 * Keeps one ads object alive across scenes and initializes Unity Ads once. It shows either a plain
 * "video" placement or a "rewardedVideo" placement, and a finished rewarded ad runs an event the
 * caller supplies. The static isInitialized flag lets the first instance persist through scene
 * loads, and any later copy destroys itself in Awake.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;


public class ADSManager : MonoBehaviour
{
    public static ADSManager instance;
    public const string APP_KEY_ANDROID = "YOUR_ANDROID_GAME_ID";
    public const string APP_KEY_IOS = "YOUR_IOS_GAME_ID";


    public static bool isInitialized = false;

    private UnityEvent onGifts;

    public void Awake()
    {
        if (isInitialized == false)
        {
            InitAds();
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    /// <summary>
    /// The flag and instance are set even when ads are unsupported, so instance is non-null after
    /// the first Awake either way.
    /// </summary>
    public void InitAds()
    {
        isInitialized = true;
        if (Advertisement.isSupported)
            Advertisement.Initialize(APP_KEY_ANDROID, false);
        else
            Debug.Log("Platform is not supported ADS");


        instance = this;
        Debug.Log("ADS Initialized");
    }
    public void ShowINTERSTITIAL()
    {
        if (Advertisement.IsReady("video"))
            Advertisement.Show("video");
    }
    /// <summary>
    /// The event is kept in a field so HandleShowResult can run it later, and only a Finished
    /// result invokes it; Skipped and Failed only log.
    /// </summary>
    public void ClickRevardVideo(UnityEvent onGifts)
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions
            {
                resultCallback = HandleShowResult
            };
            Advertisement.Show("rewardedVideo", options);
        }
        this.onGifts = onGifts;
    }
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                {

                    Debug.Log("The ad was successfully shown.");
                    if (onGifts != null)
                        onGifts.Invoke();
                    break;
                }
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
