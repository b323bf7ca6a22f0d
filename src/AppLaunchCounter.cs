/*
 * Adds one to a launch count kept in PlayerPrefs each time this component starts, beginning from
 * zero when no count is stored.
 */
using UnityEngine;

public class AppLaunchCounter : MonoBehaviour
{
    public const string PrefsLaunchCount = "AppLaunchCount";

    private void Start()
    {
        int launchCount = PlayerPrefs.GetInt(PrefsLaunchCount, 0);
        launchCount++;
        PlayerPrefs.SetInt(PrefsLaunchCount, launchCount);
        Debug.Log("App Launch Count: " + launchCount);
    }
}
