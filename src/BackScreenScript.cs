/*
 * Shows a StartApp ad on start and loads the next one; once the ShowApp preference equals 1, it
 * clears all preferences and quits 0.2 seconds later.
 */
using UnityEngine;
using System.Collections;

public class BackScreenScript : MonoBehaviour
{
    void Start()
    {
        StartApp.StartAppWrapper.showAd();
        StartApp.StartAppWrapper.loadAd();
    }

    IEnumerator Exit()
    {
        yield return new WaitForSeconds(0.2f);
        Application.Quit();
    }

    void Update()
    {
        if (PlayerPrefs.GetInt("ShowApp") == 1)
        {
            PlayerPrefs.DeleteAll();
            StartCoroutine(Exit());
        }
    }
}
