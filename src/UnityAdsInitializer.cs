/*
 * Starts the Unity Ads service in Start, in test mode if testMode is set, skipping platforms where
 * ads are unsupported or already initialized.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsInitializer : MonoBehaviour
{
    [SerializeField] private bool testMode = false;
    [SerializeField] private string androidGameId = "YOUR_ANDROID_GAME_ID";
    [SerializeField] private string iosGameId = "YOUR_IOS_GAME_ID";

    void Start()
    {
        string gameId = androidGameId;

        if (Advertisement.isSupported && !Advertisement.isInitialized)
        {
            Advertisement.Initialize(gameId, testMode);
        }
    }

}
