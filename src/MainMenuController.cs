using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour {

    public Slider progressBar;

    AsyncOperation asyncLevelLoading;
    public AudioSource ambientAs;

    System.DateTime date;
    public bool useEmulatedTimeDate = false;
    public int year;
    public int month;
    public int day;
    public int hour;
    public int minute;
    public int second;

    System.DateTime emulatedDate; // will return from server time (if server don't work with something else) emulatedDate | date

    private string timeServer = "http://time.example/current_time.php"; // php server for working with time on device

    // Use this for initialization
    void Start () {
        // Fixed portrait resolution, applied before the game scene loads.
        Screen.SetResolution(480, 853, true);
        Application.targetFrameRate = 60;

        StartCoroutine(LoadGame());

        // A missing key reads as 0, so ambient audio stays off until a value of 1 is saved.
        if(PlayerPrefs.GetInt("audioState") == 1) // Set audio source
        {
            ambientAs.enabled = true;
            print("enabled");
        }
        else
        {
            ambientAs.enabled = false;
            print("disabled");
        }

        StartCoroutine(LoadTimeFromServer()); // load date and time from server

        // Built after the request starts, but the request yields before it reads this value.
        emulatedDate = new System.DateTime(year, month, day, hour, minute, second);

    }

    IEnumerator LoadTimeFromServer()
    {
        WWW www = new WWW(timeServer);
        yield return www;

        // When the response is not a date, the saved server time stays unchanged; the emulated
        // date is saved all the same.
        bool serverTimeRead = System.DateTime.TryParse(www.text, out date);

        // Either way, the time stored under "serverTime" is the text of a DateTime in the device
        // culture.
        if (!useEmulatedTimeDate && serverTimeRead) // if we do not use emulatedDate, we use server date/time
        {
            PlayerPrefs.SetString("serverTime", date.ToString());
        }
        else if (useEmulatedTimeDate) // else we will use emulatedDate/time
        {
            PlayerPrefs.SetString("serverTime", emulatedDate.ToString());
        }

    }

    IEnumerator LoadGame() // Loading of game
    {
        // The two-second wait keeps the menu on screen before the game scene starts loading.
        yield return new WaitForSeconds(2.0f);
        asyncLevelLoading = SceneManager.LoadSceneAsync("GameScene");
        while (!asyncLevelLoading.isDone)
        {
            yield return null;
        }
    }


	void Update () {
		
	}
}
