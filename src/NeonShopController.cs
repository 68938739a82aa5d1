/*
 * Drives the shop scene. Start fades in from black and shows the stored level, progress, star
 * balance and player name from PlayerPrefs. It then fills each ELEMENT_i_GLOW card with a price,
 * label and level, seeds the ownership keys, and marks owned and equipped items. Cards are found
 * by name and then by fixed child indexes, so the scene hierarchy has to match those paths.
 * ChangeContent only stores the section, and ShopOperationsHandler reads it later: 0 means skins
 * and 2 means views. Escape or the back button loads GameScene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NeonShopController : MonoBehaviour
{
    public ElementData elementData;

    public Text balanceText;
    public Text levelPercentage;
    public Slider progressSlider;
    public Text currentLevel;
    public Text playerID;

    private int currentPoints;
    private int currentLevelInt;
    private int pointsPercenteage;

    public int choosenSection;

    public GameObject elementPagePanel;
    private ToastMessage toastMessage;

    public Button skinsButton;
    public Button powerUpsButton;
    public Button viewsButton;

    public RectTransform skinView;

    void Start()
    {
        // The overlay is set to opaque black first, so the StartFade call below fades the screen
        // in to transparent over one second.
        GameObject.Find("Main Camera").GetComponent<CameraFade>().SetScreenOverlayColor(new Color(0f, 0f, 0f, 1f));
        GameObject.Find("Main Camera").GetComponent<CameraFade>().StartFade(new Color(0f, 0f, 0f, 0f), 1f);

        // GetInt returns 0 for a missing key, so a fresh device starts at level 0 with 0 points.
        currentLevelInt = PlayerPrefs.GetInt("current_level");
        currentPoints = PlayerPrefs.GetInt("current_level_points");

        // The slider range grows with the level; for example, level 3 gives a maximum of 300.
        progressSlider.maxValue = currentLevelInt * 100;

        // Integer division keeps only whole hundreds: 450 points gives 4 and the remainder is
        // dropped.
        pointsPercenteage = currentPoints / 100;

        // Integer division again, so 4 at level 2 shows "2%"; a stored level of 0 (a fresh device)
        // divides by 1.
        levelPercentage.text = (pointsPercenteage / Mathf.Max(currentLevelInt, 1)).ToString() + "%";

        balanceText.text = PlayerPrefs.GetInt("allStars").ToString();

        currentLevel.text = currentLevelInt.ToString() + " LVL";
        // The slider gets the undivided hundreds count, so at level 3 with 450 points it shows 4
        // of 300.
        progressSlider.value = pointsPercenteage;

        elementData = GetComponent<ElementData>();

        // Creates the missing ownership keys and marks the first skin and view as owned before
        // ShopOperationsHandler colours the cards.
        DeclarePlayerPrefsIfNotExist();

        // The scroll view starts on the skin content.
        GameObject.Find("ELEMENTS_SCROLL_VIEW").GetComponent<ScrollRect>().content = skinView;

        for (int i = 0; i < elementData.elementID.Length; i++)
        {
            // Inside a card, child 2 then child 2 holds the price text, child 2 then child 0 holds
            // the label, and child 1, 0, 0 holds the level text. The loop follows elementID, so
            // the scene needs one card for each skin index.
            GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(2).GetChild(2).GetComponent<Text>().text = elementData.elementPrice[i].ToString();
            GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(2).GetChild(0).GetComponent<Text>().text = elementData.elementLabel[i].ToString();
            GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().text = elementData.elementLevel[i] + " LVL";
        }

        ShopOperationsHandler();

        playerID.text = PlayerPrefs.GetString("GPGS_username");
    }

    /// <summary>
    /// Adds an ID i key for each skin and a ViewID i key for each view, set to 0 when absent, and
    /// keeps existing values so earlier purchases survive. It then sets ID0 and ViewID0 to 1, so
    /// the first skin and first view count as owned on every run.
    /// </summary>
    void DeclarePlayerPrefsIfNotExist()
    {

        for (int i = 0; i < elementData.elementID.Length; i++)
        {

            if (!PlayerPrefs.HasKey("ID" + i))
            {
                PlayerPrefs.SetInt("ID" + i, 0);
            }
        }

        for (int i = 0; i < elementData.elementViewID.Length; i++)
        {
            {
                if (!PlayerPrefs.HasKey("ViewID" + i))
                {
                    PlayerPrefs.SetInt("ViewID" + i, 0);
                }
            }
        }
        PlayerPrefs.SetInt("ID0", 1);
        PlayerPrefs.SetInt("ViewID0", 1);

        print("PlayerPrefs has been initalized!");
    }

    /// <summary>
    /// Rewrites the same card texts from the view arrays. Cards past elementViewID.Length keep
    /// whatever text they had before.
    /// </summary>
    public void ChangeToViewsSection()
    {
        for (int i = 0; i < elementData.elementViewID.Length; i++)
        {
            GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(2).GetChild(2).GetComponent<Text>().text = elementData.elementViewPrice[i].ToString();
            GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(2).GetChild(0).GetComponent<Text>().text = elementData.elementViewLabel[i].ToString();
            GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().text = elementData.elementViewLevel[i] + " LVL";
        }
    }

    /// <summary>
    /// Restores the skin texts using the same child paths that Start uses.
    /// </summary>
    public void ChangeToSkinSection()
    {
        for (int i = 0; i < elementData.elementID.Length; i++)
        {
            GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(2).GetChild(2).GetComponent<Text>().text = elementData.elementPrice[i].ToString();
            GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(2).GetChild(0).GetComponent<Text>().text = elementData.elementLabel[i].ToString();
            GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().text = elementData.elementLevel[i] + " LVL";
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("GameScene", LoadSceneMode.Single);
            print("ESCAPED");
        }
    }

    /// <summary>
    /// Recolours cards for the chosen section. An owned item that is not equipped shows BOUGHT in
    /// green (66, 255, 137); the equipped item shows EQUIPED in pink (255, 0, 121). Cards that are
    /// neither owned nor equipped are not touched, and section 1 has no branch, so nothing changes
    /// for it.
    /// </summary>
    public void ShopOperationsHandler()
    {



        if (choosenSection == 0)
        {
            for (int i = 0; i <= elementData.elementID.Length; i++)
            {
                string iString = "ID" + i.ToString();

                // The equipped case takes priority. With current_skin 2 and ID2 set to 1, the
                // first test fails because the index equals current_skin, so card 2 falls to
                // EQUIPED. When current_skin is unset it reads as 0, so card 0 is shown as
                // equipped.
                if (PlayerPrefs.GetInt(iString) != 0 && PlayerPrefs.GetInt("current_skin") != i)
                {

                    GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(2).GetChild(2).GetComponent<Text>().text = "BOUGHT";
                    GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(2).GetChild(2).GetComponent<Text>().color = new Color32(66, 255, 137, 255);
                    GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(3).GetComponent<Image>().color = new Color32(66, 255, 137, 255);
                    GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(3).GetChild(0).GetComponent<Image>().color = new Color32(66, 255, 137, 255);
                    GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(4).GetComponent<Image>().color = new Color32(66, 255, 137, 255);
                    GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(4).GetChild(0).GetComponent<Image>().color = new Color32(66, 255, 137, 255);
                }
                else if (PlayerPrefs.GetInt("current_skin") == i)
                {

                    GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(2).GetChild(2).GetComponent<Text>().text = "EQUIPED";
                    GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(2).GetChild(2).GetComponent<Text>().color = new Color32(255, 0, 121, 255);
                    GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(3).GetComponent<Image>().color = new Color32(255, 0, 121, 255);
                    GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(3).GetChild(0).GetComponent<Image>().color = new Color32(255, 0, 121, 255);
                    GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(4).GetComponent<Image>().color = new Color32(255, 0, 121, 255);
                    GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(4).GetChild(0).GetComponent<Image>().color = new Color32(255, 0, 121, 255);
                }
            }
        }
        else if (choosenSection == 2)
        {


            // Same rules as the skin branch, using the ViewID keys and current_view.
            for (int i = 0; i <= elementData.elementViewID.Length; i++)
            {
                string iString = "ViewID" + i.ToString();

                if (PlayerPrefs.GetInt(iString) != 0 && PlayerPrefs.GetInt("current_view") != i)
                {

                    GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(2).GetChild(2).GetComponent<Text>().text = "BOUGHT";
                    GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(2).GetChild(2).GetComponent<Text>().color = new Color32(66, 255, 137, 255);
                    GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(3).GetComponent<Image>().color = new Color32(66, 255, 137, 255);
                    GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(3).GetChild(0).GetComponent<Image>().color = new Color32(66, 255, 137, 255);
                    GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(4).GetComponent<Image>().color = new Color32(66, 255, 137, 255);
                    GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(4).GetChild(0).GetComponent<Image>().color = new Color32(66, 255, 137, 255);
                }
                else if (PlayerPrefs.GetInt("current_view") == i)
                {

                    GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(2).GetChild(2).GetComponent<Text>().text = "EQUIPED";
                    GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(2).GetChild(2).GetComponent<Text>().color = new Color32(255, 0, 121, 255);
                    GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(3).GetComponent<Image>().color = new Color32(255, 0, 121, 255);
                    GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(3).GetChild(0).GetComponent<Image>().color = new Color32(255, 0, 121, 255);
                    GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(4).GetComponent<Image>().color = new Color32(255, 0, 121, 255);
                    GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(4).GetChild(0).GetComponent<Image>().color = new Color32(255, 0, 121, 255);
                }
            }
        }

    }

    /// <summary>
    /// The panel is activated before the intro state is played, so its Animator can run it.
    /// </summary>
    public void ActivateTheElementPage()
    {
        elementPagePanel.SetActive(true);
        elementPagePanel.GetComponent<Animator>().Play("startNeonShopElementMenu");
    }

    /// <summary>
    /// Only plays the exit animation; the panel is not deactivated here.
    /// </summary>
    public void ExitElementPage()
    {
        elementPagePanel.GetComponent<Animator>().Play("exitElementPage");
    }

    public void BackButton()
    {
        SceneManager.LoadScene("GameScene", LoadSceneMode.Single);
    }

    /// <summary>
    /// Only records the section. Values outside 0 to 2 leave choosenSection unchanged, and the
    /// cards refresh only after a change-section method and ShopOperationsHandler are called.
    /// </summary>
    public void ChangeContent(int content)
    {
        switch (content)
        {
            case 0:

                choosenSection = 0;

                break;

            case 1:

                choosenSection = 1;

                break;

            case 2:

                choosenSection = 2;

                break;
        }
    }
}
