using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsButton : MonoBehaviour
{
    void OnGUI()
    {
        // Position and size of the Button
        Rect area = new Rect(10, 10, 150, 50);

        // Display a different message based on whether the ad is ready
        string message = Advertisement.IsReady() ? "Show Ad" : "Waiting...";

        // When the Button is clicked, call `Advertisement.Show`
        if (GUI.Button(area, message))
        {
            // The label only reflects readiness; a click calls Show either way.
            Advertisement.Show();
        }
    }
}
