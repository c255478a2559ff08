/*
 * Drives a Unity level-selection screen that also gates vehicle choice. Start reads how many
 * levels are unlocked for the current mode from PlayerPrefs, enables that many level buttons, and
 * uses reflection to wire each button to its matching LevelN method. Those methods enlarge the
 * chosen button and store its number under "Level". GO checks vehicle ownership and unlock
 * progress, stores "selectedTruck" and swaps the vehicle view for the levels panel. The other
 * handlers show the loading panel or dialogs and load scenes by name, some of which are built from
 * the stored mode and the selected level.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Reflection;

public class CanvasLS : MonoBehaviour
{
    public Transform LevelsParent;
    public Transform loading;
    public Transform lockDialog;
    /// <summary>
    /// One-based level number; the matching button is LevelsParent child selectedLevel - 1. It
    /// starts at 1 so the first LevelN click resets child 0's scale.
    /// </summary>
    int selectedLevel = 1;
    /// <summary>
    /// Cached in Start; GO compares it with selectedLevel before allowing a level to be chosen.
    /// </summary>
    int unlockLevelNum;
    private System.Type classType;
    public Transform vehicalLock;
    AudioSource aud;
    public AudioClip strr;
    public GameObject levels;
    public GameObject cashdialog;
    /// <summary>
    /// GameObjectsSetActiveFalse indexes 0 to 2 of both arrays, so each needs at least three
    /// elements.
    /// </summary>
    public GameObject[] vehiclespecs;
    public GameObject[] vehicles;

    // Use this for initialization
    void Start()
    {



        GoogleAnalytics.instance.LogScreen("Levelselection");

        // The AudioSource is added at runtime so aud has a source to play click sounds through.
        gameObject.AddComponent<AudioSource>();
        aud = GetComponent<AudioSource>();
        // Replaces any clip set in the inspector with the resource "str"; the as cast yields null
        // if the load fails or is not an AudioClip.
        strr = Resources.Load("str") as AudioClip;


        classType = this.GetType();

        // Stores level 1 up front, so the key holds a valid level even if no button is clicked
        // before a scene reads it.
        PlayerPrefs.SetInt("Level", selectedLevel);

        // The key is the mode number followed by "UnlockedLevel", e.g. mode 2 gives
        // "2UnlockedLevel". An unset key reads 0, so the first visit seeds 1 and the first level
        // is always playable.
        if (PlayerPrefs.GetInt(PlayerPrefs.GetInt("mod").ToString() + "UnlockedLevel") == 0)
        {
            PlayerPrefs.SetInt(PlayerPrefs.GetInt("mod").ToString() + "UnlockedLevel", 1);
            unlockLevelNum = PlayerPrefs.GetInt(PlayerPrefs.GetInt("mod").ToString() + "UnlockedLevel");
        }
        else
        {

            unlockLevelNum = PlayerPrefs.GetInt(PlayerPrefs.GetInt("mod").ToString() + "UnlockedLevel");
        }

        // Enables the first N buttons: with N = 3, children 0, 1 and 2 become interactable. N must
        // not exceed LevelsParent.childCount, since GetChild is indexed directly.
        for (int a = 0; a < PlayerPrefs.GetInt(PlayerPrefs.GetInt("mod").ToString() + "UnlockedLevel"); a++)
        {
            LevelsParent.GetChild(a).GetComponent<Button>().interactable = true;
        }


        // Child i is bound to the public method "Level" + (i + 1), so child 0 calls Level1. Only
        // Level1 to Level15 exist, so a sixteenth child would get a null MethodInfo and fail when
        // clicked.
        for (int i = 0; i < LevelsParent.childCount; i++)
        {
            // Declared inside the loop so each lambda captures its own MethodInfo rather than one
            // shared variable.
            MethodInfo methodInfo =
            classType.GetMethod("Level" + (i + 1));

            // Listeners go on every button, but a non-interactable Unity Button does not raise
            // onClick, so locked levels stay unclickable.
            LevelsParent.GetChild(i).GetComponent<Button>().onClick.AddListener(() =>
          {
              methodInfo.Invoke(this, null);
          });
        }
    }

    // Update is called once per frame
    void Update()
    {
        // GetKeyDown is true only on the frame the key goes down, so holding it runs BackButton once.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackButton();
        }
    }





    //方法


    public void GO()
    {
        aud.PlayOneShot(strr);


        // Vehicle index from VehicalSelection on this object. 0 needs no ownership flag, 1 to 3
        // need PlayerPrefs "truck1" to "truck3" equal to 1, and any other value does nothing.
        int selected = gameObject.transform.GetComponent<VehicalSelection>().selectedCar;
        if (selected == 0)
        {
            // Example: with 3 levels unlocked and level 4 selected, nothing happens and the view
            // stays put.
            if (unlockLevelNum >= selectedLevel)
            {
                loading.gameObject.SetActive(true);
                // The chosen vehicle is persisted under "selectedTruck" for later scenes to read.
                PlayerPrefs.SetInt("selectedTruck", 0);
             GameObjectsSetActiveFalse();
                loading.gameObject.SetActive(false);
                levels.gameObject.SetActive(true);
             
            }
                
        }
        else if(selected==1)
        {
            if (PlayerPrefs.GetInt("truck1") == 1)
            {
                if (unlockLevelNum >= selectedLevel)
                {
                    loading.gameObject.SetActive(true);
                    PlayerPrefs.SetInt("selectedTruck", 1);
                    GameObjectsSetActiveFalse();
                    loading.gameObject.SetActive(false);
                    levels.gameObject.SetActive(true);
                }    
            }
            else
            {
                // Shown when the chosen vehicle is not owned; OK hides it again.
                vehicalLock.gameObject.SetActive(true);
            }
        }
        else if(selected==2)
        {
            if (PlayerPrefs.GetInt("truck2") == 1)
            {
                if (unlockLevelNum >= selectedLevel)
                {
                    loading.gameObject.SetActive(true);
                    PlayerPrefs.SetInt("selectedTruck", 2);
                    GameObjectsSetActiveFalse();
                    loading.gameObject.SetActive(false);
                    levels.gameObject.SetActive(true);
                }
            }
            else
            {
                vehicalLock.gameObject.SetActive(true);
            }
        }
        else if (selected == 3)
        {
            if (PlayerPrefs.GetInt("truck3") == 1)
            {
                if (unlockLevelNum >= selectedLevel)
                {
                    // Hides the vehicles before toggling the loading panel, unlike the other
                    // branches; the final state is the same.
                    GameObjectsSetActiveFalse();
                    loading.gameObject.SetActive(true);
                    PlayerPrefs.SetInt("selectedTruck", 3);
                    loading.gameObject.SetActive(false);
                    levels.gameObject.SetActive(true);
                }
            }
            else
            {
                vehicalLock.gameObject.SetActive(true);
            }

        }
    }


    /// <summary>
    /// Clears the vehicle preview before the levels panel is shown; it always touches exactly three
    /// specs and three vehicles.
    /// </summary>
    void GameObjectsSetActiveFalse()
    {
        vehiclespecs[0].SetActive(false);
		vehiclespecs[1].SetActive(false);
		vehiclespecs[2].SetActive(false);
        vehicles[0].SetActive(false);
        vehicles[1].SetActive(false);
        vehicles[2].SetActive(false);

    }




    public void Level1()
    {
        aud.PlayOneShot(strr);
        // selectedLevel only ever holds 1 to 15, so this guard just keeps GetChild from receiving
        // -1.
        if (selectedLevel != 0)
        {
            // Example: moving from level 3 to 5 resets child 2 to scale 1, then child 4 below
            // grows to 1.2.
            LevelsParent.GetChild(selectedLevel - 1).transform.localScale = new Vector3(1f, 1f, 1f);
        }
        selectedLevel = 1;
        LevelsParent.GetChild(selectedLevel - 1).transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        // Persisted so the level scene loaded later, and GOO's scene name, agree on the choice.
        PlayerPrefs.SetInt("Level", selectedLevel);
    }
    public void Level2()
    {
        aud.PlayOneShot(strr);
        if (selectedLevel != 0)
        {
            LevelsParent.GetChild(selectedLevel - 1).transform.localScale = new Vector3(1f, 1f, 1f);
        }
        selectedLevel = 2;
        LevelsParent.GetChild(selectedLevel - 1).transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        PlayerPrefs.SetInt("Level", selectedLevel);
    }
    public void Level3()
    {
        aud.PlayOneShot(strr);
        if (selectedLevel != 0)
        {
            LevelsParent.GetChild(selectedLevel - 1).transform.localScale = new Vector3(1f, 1f, 1f);
        }
        selectedLevel = 3;
        LevelsParent.GetChild(selectedLevel - 1).transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        PlayerPrefs.SetInt("Level", selectedLevel);
    }
    public void Level4()
    {
        aud.PlayOneShot(strr);
        if (selectedLevel != 0)
        {
            LevelsParent.GetChild(selectedLevel - 1).transform.localScale = new Vector3(1f, 1f, 1f);
        }
        selectedLevel = 4;
        LevelsParent.GetChild(selectedLevel - 1).transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        PlayerPrefs.SetInt("Level", selectedLevel);
    }
    public void Level5()
    {
        aud.PlayOneShot(strr);
        if (selectedLevel != 0)
        {
            LevelsParent.GetChild(selectedLevel - 1).transform.localScale = new Vector3(1f, 1f, 1f);
        }
        selectedLevel = 5;
        LevelsParent.GetChild(selectedLevel - 1).transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        PlayerPrefs.SetInt("Level", selectedLevel);
    }
    public void Level6()
    {
        aud.PlayOneShot(strr);
        if (selectedLevel != 0)
        {
            LevelsParent.GetChild(selectedLevel - 1).transform.localScale = new Vector3(1f, 1f, 1f);
        }
        selectedLevel = 6;
        LevelsParent.GetChild(selectedLevel - 1).transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        PlayerPrefs.SetInt("Level", selectedLevel);
    }
    public void Level7()
    {
        aud.PlayOneShot(strr);
        if (selectedLevel != 0)
        {
            LevelsParent.GetChild(selectedLevel - 1).transform.localScale = new Vector3(1f, 1f, 1f);
        }
        selectedLevel = 7;
        LevelsParent.GetChild(selectedLevel - 1).transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        PlayerPrefs.SetInt("Level", selectedLevel);
    }
    public void Level8()
    {
        aud.PlayOneShot(strr);
        if (selectedLevel != 0)
        {
            LevelsParent.GetChild(selectedLevel - 1).transform.localScale = new Vector3(1f, 1f, 1f);
        }
        selectedLevel = 8;
        LevelsParent.GetChild(selectedLevel - 1).transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        PlayerPrefs.SetInt("Level", selectedLevel);
    }
    public void Level9()
    {
        aud.PlayOneShot(strr);
        if (selectedLevel != 0)
        {
            LevelsParent.GetChild(selectedLevel - 1).transform.localScale = new Vector3(1f, 1f, 1f);
        }
        selectedLevel = 9;
        LevelsParent.GetChild(selectedLevel - 1).transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        PlayerPrefs.SetInt("Level", selectedLevel);
    }
    public void Level10()
    {
        aud.PlayOneShot(strr);
        if (selectedLevel != 0)
        {
            LevelsParent.GetChild(selectedLevel - 1).transform.localScale = new Vector3(1f, 1f, 1f);
        }
        selectedLevel = 10;
        LevelsParent.GetChild(selectedLevel - 1).transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        PlayerPrefs.SetInt("Level", selectedLevel);
    }
    public void Level11()
    {
        aud.PlayOneShot(strr);
        if (selectedLevel != 0)
        {
            LevelsParent.GetChild(selectedLevel - 1).transform.localScale = new Vector3(1f, 1f, 1f);
        }
        selectedLevel = 11;
        LevelsParent.GetChild(selectedLevel - 1).transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        PlayerPrefs.SetInt("Level", selectedLevel);
    }
    public void Level12()
    {
        aud.PlayOneShot(strr);
        if (selectedLevel != 0)
        {
            LevelsParent.GetChild(selectedLevel - 1).transform.localScale = new Vector3(1f, 1f, 1f);
        }
        selectedLevel = 12;
        LevelsParent.GetChild(selectedLevel - 1).transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        PlayerPrefs.SetInt("Level", selectedLevel);
    }
    public void Level13()
    {
        aud.PlayOneShot(strr);
        if (selectedLevel != 0)
        {
            LevelsParent.GetChild(selectedLevel - 1).transform.localScale = new Vector3(1f, 1f, 1f);
        }
        selectedLevel = 13;
        LevelsParent.GetChild(selectedLevel - 1).transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        PlayerPrefs.SetInt("Level", selectedLevel);
    }
    public void Level14()
    {
        aud.PlayOneShot(strr);
        if (selectedLevel != 0)
        {
            LevelsParent.GetChild(selectedLevel - 1).transform.localScale = new Vector3(1f, 1f, 1f);
        }
        selectedLevel = 14;
        LevelsParent.GetChild(selectedLevel - 1).transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        PlayerPrefs.SetInt("Level", selectedLevel);
    }
    public void Level15()
    {
        aud.PlayOneShot(strr);
        if (selectedLevel != 0)
        {
            LevelsParent.GetChild(selectedLevel - 1).transform.localScale = new Vector3(1f, 1f, 1f);
        }
        selectedLevel = 15;
        LevelsParent.GetChild(selectedLevel - 1).transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        PlayerPrefs.SetInt("Level", selectedLevel);
    }
    /// <summary>
    /// Closes the vehicle-locked dialog opened by GO.
    /// </summary>
    public void OK()
    {
        aud.PlayOneShot(strr);
        vehicalLock.gameObject.SetActive(false);

    }
    /// <summary>
    /// Also reached from the Escape key in Update.
    /// </summary>
    public void BackButton()
    {
        aud.PlayOneShot(strr);
        loading.gameObject.SetActive(true);
        // The coroutine waits 2 seconds before loading, giving the loading panel time to be seen.
        StartCoroutine(LoadMain());
    }
    IEnumerator LoadMain()
    {
        yield return new WaitForSeconds(2);
        Application.LoadLevel("main menu");
    }



    IEnumerator LoadLevel()
    {
        yield return new WaitForSeconds(2);
        Application.LoadLevel(PlayerPrefs.GetInt("mod").ToString() + "Level" + selectedLevel);
    }

    IEnumerator LEVELSELECTION()
    {
        yield return new WaitForSeconds(2);
        loading.gameObject.SetActive(false);
        levels.gameObject.SetActive(true);
    }

    /// <summary>
    /// Loads at once, without the 2-second wait. Example: mode 1 with level 4 selected loads the
    /// scene "1Level4".
    /// </summary>
    public void GOO()
    {
        aud.PlayOneShot(strr);
        loading.gameObject.SetActive(true);
        Application.LoadLevel(PlayerPrefs.GetInt("mod").ToString() + "Level" + selectedLevel);

    }

    /// <summary>
    /// Reloading this scene runs Start again, so selectedLevel returns to 1 and button scales
    /// reset.
    /// </summary>
    public void GOBack()//back from level selection
    {
        loading.gameObject.SetActive(true);
        Application.LoadLevel("LevelSelection");
    }
    public void GOBackMenu()//back from vehicalselection
    {
        Application.LoadLevel("main menu");
    }

    /// <summary>
    /// Same effect as GOBack, plus the click sound.
    /// </summary>
    public void GOVehicle()//back from levelselection
    {
        aud.PlayOneShot(strr);
        loading.gameObject.SetActive(true);
        Application.LoadLevel("LevelSelection");
    }

    /// <summary>
    /// The cash popup stays open until Showcashdialogcancel or AddCashButton hides it.
    /// </summary>
    public void Showcashdialog() //add cash popup
    {
        cashdialog.gameObject.SetActive(true);
    }
    public void Showcashdialogcancel() //cancel cash popup
    {
        cashdialog.gameObject.SetActive(false);
    }

    public void AddCashButton()
    {
        // Both PlayerPrefs values are written before the ad call, so they are stored whatever the
        // ad does. The popup is then closed.
        PlayerPrefs.SetInt("FreeCashAdds", 1); //to track the number of free cash adds
        UnityAdsHelper.ShowAd();
        PlayerPrefs.SetInt("freeCash", 0);
        cashdialog.gameObject.SetActive(false);
    }
}
