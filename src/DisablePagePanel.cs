/*
 * Drives a shop detail panel that lets the player buy and equip either a skin (section 0) or a
 * view (section 2), choosing between them by the shop controller's choosenSection. Ownership, star
 * balance, player level and the equipped item all live in PlayerPrefs. Prices, level requirements
 * and labels come from the ElementData component on the object named "Controler". The selection
 * setters store an index and BuyElement and EquipElement write PlayerPrefs. Update repaints the
 * buttons and texts every frame from those stored values, so the display follows any change
 * without explicit refresh calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisablePagePanel : MonoBehaviour
{
    public NeonShopController neonShopController;

    /// <summary>
    /// Index into the skin arrays of ElementData; used only when choosenSection is 0.
    /// </summary>
    public int selectedElement;
    /// <summary>
    /// Index into the view arrays of ElementData; used only when choosenSection is 2.
    /// </summary>
    public int selectedViewElement;
    public Button buyButton;
    public Button equipButton;

    public Text starBalance;
    public Text equipText;
    public Image equipGlow;
    
    public Text elementLabel;
    public Text elementPrice;
    public Text elementInfo;

    /// <summary>
    /// Looks the controller up by object name, so a GameObject called exactly "Controler" carrying
    /// a NeonShopController must exist when this runs.
    /// </summary>
    void Awake(){
        neonShopController = GameObject.Find("Controler").GetComponent<NeonShopController>();
    }

    public void DisablePanel()
    {
        // Deactivating the GameObject also stops Update, so the panel stops repainting until it is
        // activated again.
        gameObject.SetActive(false);
    }

    public void SelectElement(int ElementID){
        selectedElement = ElementID;
    }

    public void SelectedViewElement(int ElementViewID){
        selectedViewElement = ElementViewID;
    }

    /// <summary>
    /// Buys only when all three hold: the item is not owned (PlayerPrefs returns 0 for a key that
    /// was never set), the star balance covers the price, and the player's level meets the
    /// requirement. Otherwise nothing changes, and sections other than 0 and 2 are ignored.
    /// </summary>
    public void BuyElement(){

        if(neonShopController.choosenSection == 0){
            string elementBoughtKey = "ID"+selectedElement.ToString();
            if(PlayerPrefs.GetInt(elementBoughtKey)==0){
                if(PlayerPrefs.GetInt("allStars")>=GameObject.Find("Controler").GetComponent<ElementData>().elementPrice[selectedElement]
                    && PlayerPrefs.GetInt("current_level")>=GameObject.Find("Controler").GetComponent<ElementData>().elementLevel[selectedElement])
                {
                    // Fades the buy button at once; Update keeps it faded afterwards because the
                    // ownership key is now nonzero.
                    buyButton.GetComponent<CanvasGroup>().alpha = 0.5f;
                    PlayerPrefs.SetInt(elementBoughtKey, 1);

                    // Deducts the price from the stored balance and shows the result, e.g. 120
                    // stars and a price of 50 leave 70.
                    PlayerPrefs.SetInt("allStars", PlayerPrefs.GetInt("allStars")-GameObject.Find("Controler").GetComponent<ElementData>().elementPrice[selectedElement]);
                    starBalance.text = PlayerPrefs.GetInt("allStars").ToString();
                }
            }
        }
        
        else if(neonShopController.choosenSection == 2){
            // Views use their own key prefix and index, so skin 3 (ID3) and view 3 (ViewID3) are
            // owned separately.
            string elementBoughtKey = "ViewID"+selectedViewElement.ToString();
            if(PlayerPrefs.GetInt(elementBoughtKey)==0){
                if(PlayerPrefs.GetInt("allStars")>=GameObject.Find("Controler").GetComponent<ElementData>().elementViewPrice[selectedViewElement]
                    && PlayerPrefs.GetInt("current_level")>=GameObject.Find("Controler").GetComponent<ElementData>().elementViewLevel[selectedViewElement])
                {
                    buyButton.GetComponent<CanvasGroup>().alpha = 0.5f;
                    PlayerPrefs.SetInt(elementBoughtKey, 1);

                    PlayerPrefs.SetInt("allStars", PlayerPrefs.GetInt("allStars")-GameObject.Find("Controler").GetComponent<ElementData>().elementViewPrice[selectedViewElement]);
                    starBalance.text = PlayerPrefs.GetInt("allStars").ToString();
                }
            }
        }
        
    }

    /// <summary>
    /// Equips only an owned item: the selection is stored as current_skin or current_view and the
    /// equip controls turn green straight away, after which Update repaints them from the stored
    /// choice.
    /// </summary>
    public void EquipElement(){
        if(neonShopController.choosenSection == 0){
            string elementBoughtKey = "ID"+selectedElement.ToString();
            if(PlayerPrefs.GetInt(elementBoughtKey)!=0){
                equipGlow.GetComponentInChildren<Image>().color = new Color32(26,243,32,255);
                equipText.GetComponentInChildren<Text>().color = new Color32(26,243,32,255);
                PlayerPrefs.SetInt("current_skin", selectedElement);
            }
        }
        else if(neonShopController.choosenSection == 2){
            string elementBoughtKey = "ViewID"+selectedViewElement.ToString();
            if(PlayerPrefs.GetInt(elementBoughtKey)!=0){
                equipGlow.GetComponentInChildren<Image>().color = new Color32(26,243,32,255);
                equipText.GetComponentInChildren<Text>().color = new Color32(26,243,32,255);
                PlayerPrefs.SetInt("current_view", selectedViewElement);
            }
        }

    }
    /// <summary>
    /// Repaints the panel every frame for the current section in a fixed order: buy button state
    /// from ownership and affordability, then equip state and info message, then label and price.
    /// Later steps overwrite elementInfo, so the bought message stays only when none of the
    /// equip-branch conditions match.
    /// </summary>
    void Update(){
        if(neonShopController.choosenSection == 0){
            string elementBoughtKey = "ID"+selectedElement.ToString();
            if(PlayerPrefs.GetInt(elementBoughtKey)!=0){
                buyButton.GetComponent<CanvasGroup>().alpha = 0.5f;
                // The button's caption sits on its second child, so the button must keep that
                // child order.
                buyButton.transform.GetChild(1).GetComponent<Text>().text = "BOUGHT";

                equipButton.GetComponent<CanvasGroup>().alpha = 1;
                elementInfo.text = "YOU BOUGHT THAT SKIN";
                elementInfo.color = new Color32(66,255,137,255);

            }else{
                buyButton.transform.GetChild(1).GetComponent<Text>().text = "BUY";
                equipButton.GetComponent<CanvasGroup>().alpha = 0.5f;
                // An unowned item's buy button is at full strength only when both balance and
                // level meet the requirement; e.g. 40 stars against a price of 50 keeps it at 0.5.
                if(PlayerPrefs.GetInt("allStars")<GameObject.Find("Controler").GetComponent<ElementData>().elementPrice[selectedElement] 
                    || PlayerPrefs.GetInt("current_level")<GameObject.Find("Controler").GetComponent<ElementData>().elementLevel[selectedElement])
                {
                    buyButton.GetComponent<CanvasGroup>().alpha = 0.5f;
                }else{
                    buyButton.GetComponent<CanvasGroup>().alpha = 1f;
                }
            }
            //equiping
            if(PlayerPrefs.GetInt("current_skin")==selectedElement){
                // An unset current_skin key reads as 0, so element 0 shows as equipped until
                // another skin is equipped.
                equipGlow.GetComponentInChildren<Image>().color = new Color32(66,255,137,255);
                equipText.GetComponentInChildren<Text>().color = new Color32(66,255,137,255);
                equipText.GetComponentInChildren<Text>().text = "EQUIPED";

                elementInfo.text = "YOU'VE EQUIPPTED THAT SKIN";
                elementInfo.color = new Color32(66,255,137,255);

            }else{
                equipGlow.GetComponentInChildren<Image>().color = new Color32(0,216,255,255);
                equipText.GetComponentInChildren<Text>().color = new Color32(0,216,255,255);
                equipText.GetComponentInChildren<Text>().text = "EQUIP";


                // Messages are checked in priority order: level too low, then not enough stars for
                // an unowned item, then buyable. An owned item that meets the level matches none
                // of these and keeps the bought message set above.
                if(PlayerPrefs.GetInt("current_level")<neonShopController.elementData.elementLevel[selectedElement]){
                    elementInfo.text = "YOUR LEVEL IS TOO LOW";
                    elementInfo.color = new Color32(255,0,90,255);

                }else if(PlayerPrefs.GetInt(elementBoughtKey)==0 && PlayerPrefs.GetInt("allStars")<neonShopController.elementData.elementPrice[selectedElement]){
                    elementInfo.text = "YOU DON'T HAVE ENOUGH STARS";
                    elementInfo.color = new Color32(255,0,90,255);
                }else
                if(PlayerPrefs.GetInt("current_level")>=neonShopController.elementData.elementLevel[selectedElement] && PlayerPrefs.GetInt("allStars")>=neonShopController.elementData.elementPrice[selectedElement] 
                    && PlayerPrefs.GetInt(elementBoughtKey)!=1)
                {
                    elementInfo.text = "YOU CAN BUY THAT SKIN";
                    elementInfo.color = new Color32(26,243,32,255);
                }
            }

            // Label and price are read by index, so selectedElement must be within the ElementData
            // arrays or this throws.
            elementLabel.text = GameObject.Find("Controler").GetComponent<ElementData>().elementLabel[selectedElement]+" SKIN";
            elementPrice.text = GameObject.Find("Controler").GetComponent<ElementData>().elementPrice[selectedElement].ToString();


        }
        else if(neonShopController.choosenSection == 2){
            // Same sequence as the skin branch, but with the view arrays, the ViewID key and
            // current_view.
            string elementBoughtKey = "ViewID"+selectedViewElement.ToString();
            if(PlayerPrefs.GetInt(elementBoughtKey)!=0){
                buyButton.GetComponent<CanvasGroup>().alpha = 0.5f;
                buyButton.transform.GetChild(1).GetComponent<Text>().text = "BOUGHT";

                equipButton.GetComponent<CanvasGroup>().alpha = 1;
                elementInfo.text = "YOU BOUGHT THAT VIEW";
                elementInfo.color = new Color32(66,255,137,255);

            }else{
                buyButton.transform.GetChild(1).GetComponent<Text>().text = "BUY";
                equipButton.GetComponent<CanvasGroup>().alpha = 0.5f;
                if(PlayerPrefs.GetInt("allStars")<GameObject.Find("Controler").GetComponent<ElementData>().elementViewPrice[selectedViewElement] 
                    || PlayerPrefs.GetInt("current_level")<GameObject.Find("Controler").GetComponent<ElementData>().elementViewLevel[selectedViewElement])
                {
                    buyButton.GetComponent<CanvasGroup>().alpha = 0.5f;
                }else{
                    buyButton.GetComponent<CanvasGroup>().alpha = 1f;
                }
            }
            //equiping
            if(PlayerPrefs.GetInt("current_view")==selectedViewElement){
                // As with skins, an unset current_view makes view 0 show as equipped.
                equipGlow.GetComponentInChildren<Image>().color = new Color32(66,255,137,255);
                equipText.GetComponentInChildren<Text>().color = new Color32(66,255,137,255);
                equipText.GetComponentInChildren<Text>().text = "EQUIPED";

                elementInfo.text = "YOU'VE EQUIPPTED THAT ELEMENT";
                elementInfo.color = new Color32(66,255,137,255);

            }else{
                equipGlow.GetComponentInChildren<Image>().color = new Color32(0,216,255,255);
                equipText.GetComponentInChildren<Text>().color = new Color32(0,216,255,255);
                equipText.GetComponentInChildren<Text>().text = "EQUIP";


                if(PlayerPrefs.GetInt("current_level")<neonShopController.elementData.elementViewLevel[selectedViewElement]){
                    elementInfo.text = "YOUR LEVEL IS TOO LOW";
                    elementInfo.color = new Color32(255,0,90,255);

                }else if(PlayerPrefs.GetInt(elementBoughtKey)==0 && PlayerPrefs.GetInt("allStars")<neonShopController.elementData.elementViewPrice[selectedViewElement]){
                    elementInfo.text = "YOU DON'T HAVE ENOUGH STARS";
                    elementInfo.color = new Color32(255,0,90,255);
                }else
                if(PlayerPrefs.GetInt("current_level")>=neonShopController.elementData.elementViewLevel[selectedViewElement] && PlayerPrefs.GetInt("allStars")>=neonShopController.elementData.elementViewPrice[selectedViewElement] 
                    && PlayerPrefs.GetInt(elementBoughtKey)!=1)
                {
                    elementInfo.text = "YOU CAN BUY THAT ELEMENT";
                    elementInfo.color = new Color32(26,243,32,255);
                }
            }

            // The view label gets a " VIEW" suffix where skins get " SKIN".
            elementLabel.text = GameObject.Find("Controler").GetComponent<ElementData>().elementViewLabel[selectedViewElement]+" VIEW";
            elementPrice.text = GameObject.Find("Controler").GetComponent<ElementData>().elementViewPrice[selectedViewElement].ToString();
        
        }
    }

}
