/*
 * Opens the shop scene (build index 2) with a seeded level, level points, stars and player name,
 * then checks the cards, the element page, buying and equipping. Open loads the scene and returns
 * the controller, while Card and Show read Text components found by name. Page opens the element
 * page, selects an element through the message that fits the chosen section, and advances a frame
 * so the page shows it. Section 0 holds skins, owned via IDn and equipped via current_skin.
 * Section 2 holds views, owned via ViewIDn and equipped via current_view.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Every opening also stores the player name "Neo", which the overview test reads back as
    /// PlayerID.
    /// </summary>
    static NeonShopController Open(int level, int levelPoints, int stars, params (string key, object value)[] saved)
    {
        Play.Load(2, saved.Concat(new (string, object)[] { ("current_level", level), ("current_level_points", levelPoints), ("allStars", stars), ("GPGS_username", "Neo") }).ToArray());
        return GameObject.Find("Controler").GetComponent<NeonShopController>();
    }

    /// <summary>
    /// Goes from the card ELEMENT_i_GLOW down to a child and then a grandchild. The tests read 2,0
    /// for the element name and 2,2 for its price or its BOUGHT or EQUIPED state.
    /// </summary>
    static Text Card(int i, int child, int grandchild) => GameObject.Find("ELEMENT_" + i + "_GLOW").transform.GetChild(child).GetChild(grandchild).GetComponent<Text>();
    static string Show(string name) => GameObject.Find(name).GetComponent<Text>().text;

    static DisablePagePanel Page(NeonShopController shop, int element)
    {
        shop.SendMessage("ActivateTheElementPage");
        var page = shop.elementPagePanel.GetComponent<DisablePagePanel>();
        // Section 0 selects through SelectElement, and any other section selects through
        // SelectedViewElement.
        page.SendMessage(shop.choosenSection == 0 ? "SelectElement" : "SelectedViewElement", element);
        Host.Frame();
        return page;
    }

    [Fact]
    public void OverviewShowsProgressBalanceNameAndMarkedCards()
    {
        // Level 3 with 4500 points is expected to show 15% and a slider at 45. With ID1, ID2 and
        // skin 1 set, card 0 reads BOUGHT, card 2 is green and card 1 reads EQUIPED in pink. Card
        // 3 shows its 3000 STAR price and a 3 LVL requirement, and ViewID0 ends at 1 although it
        // was never seeded.
        var shop = Open(3, 4500, 1200, ("ID1", 1), ("ID2", 1), ("current_skin", 1));
        var fade = Camera.main.GetComponent<CameraFade>();
        Assert.True(fade.currentScreenOverlayColor.a > 0.9f);

        Assert.Equal("3 LVL", Show("CurrentLevel"));
        Assert.Equal("15%", Show("LevelPercentage"));
        Assert.Equal(45f, shop.progressSlider.value);
        Assert.Equal("1200", Show("BalanceText"));
        Assert.Equal("Neo", Show("PlayerID"));
        Assert.Equal(1, PlayerPrefs.GetInt("ViewID0"));
        Assert.Equal(0, PlayerPrefs.GetInt("ViewID2"));
        Assert.Equal("3000", Card(3, 2, 2).text);
        Assert.Equal("STAR", Card(3, 2, 0).text);
        Assert.Equal("3 LVL", GameObject.Find("ELEMENT_3_GLOW").transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().text);
        Assert.Equal("BOUGHT", Card(0, 2, 2).text);
        Play.Same(new Color32(66, 255, 137, 255), Card(2, 2, 2).color);
        Assert.Equal("EQUIPED", Card(1, 2, 2).text);
        Play.Same(new Color32(255, 0, 121, 255), Card(1, 2, 2).color);
        // The camera fade starts almost opaque and must reach zero alpha within one second.
        Host.Run(1f);
        Assert.Equal(0f, fade.currentScreenOverlayColor.a);
    }

    [Fact]
    public void AFreshDeviceOpensTheShop()
    {
        // A device with nothing saved must still open the shop: card 0 is equipped, card 1 shows
        // its price of 500, ID3 stays 0, and no error is logged.
        Open(0, 0, 0);
        Assert.Equal("0%", Show("LevelPercentage"));
        Assert.Equal("500", Card(1, 2, 2).text);
        Assert.Equal("EQUIPED", Card(0, 2, 2).text);
        Assert.Equal(0, PlayerPrefs.GetInt("ID3"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SectionsSwapTheCardsAndTheScrollContent()
    {
        var shop = Open(1, 0, 0);
        // View ownership and the equipped view are saved after opening, so ChangeContent must read
        // them again when it rebuilds the cards.
        PlayerPrefs.SetInt("ViewID1", 1);
        PlayerPrefs.SetInt("current_view", 2);
        var scroll = GameObject.Find("ELEMENTS_SCROLL_VIEW");

        // Swapping the cards and swapping the scroll content are separate calls, and the test
        // needs both to see the view cards in ViewsContent.
        shop.ChangeContent(2);
        scroll.SendMessage("ChangeToViewsSection");

        Assert.Equal("ViewsContent", scroll.GetComponent<ScrollRect>().content.name);
        Assert.Equal("SUNSET", Card(1, 2, 0).text);
        Assert.Equal("BOUGHT", Card(1, 2, 2).text);
        Assert.Equal("EQUIPED", Card(2, 2, 2).text);

        shop.ChangeContent(0);
        scroll.SendMessage("ChangeToSkinSection");
        Assert.Equal("SkinsContent", scroll.GetComponent<ScrollRect>().content.name);
        Assert.Equal("ARROW", Card(1, 2, 0).text);
        Assert.Equal("500", Card(1, 2, 2).text);
    }

    [Fact]
    public void BuyThenEquipASkinThatTheNextGameWears()
    {
        // At level 2 with 2000 stars, buying element 2 costs 1500 and leaves 500, which both the
        // saved balance and StarBalance must show.
        var shop = Open(2, 0, 2000);
        var page = Page(shop, 2);
        Assert.Equal("startNeonShopElementMenu", shop.elementPagePanel.GetComponent<Animator>().state);
        Assert.Equal("CUBE SKIN", Show("ElementLabel"));
        Assert.Equal("YOU CAN BUY THAT SKIN", Show("ElementInfo"));

        page.SendMessage("BuyElement");
        Host.Frame();
        Assert.Equal(1, PlayerPrefs.GetInt("ID2"));
        Assert.Equal(500, PlayerPrefs.GetInt("allStars"));
        Assert.Equal("500", Show("StarBalance"));
        Assert.Equal("BOUGHT", Show("BuyText"));
        page.SendMessage("EquipElement");
        Host.Frame();
        Assert.Equal(2, PlayerPrefs.GetInt("current_skin"));
        Assert.Equal("EQUIPED", Show("EquipText"));

        // Closing takes two steps: ExitElementPage starts the exit animation, then DisablePanel
        // sent to the page hides the panel.
        shop.SendMessage("ExitElementPage");
        Assert.Equal("exitElementPage", shop.elementPagePanel.GetComponent<Animator>().state);
        page.SendMessage("DisablePanel");
        Assert.False(shop.elementPagePanel.activeSelf);
        // Back in the game, the player sprite must be the CubeSkin just equipped.
        shop.SendMessage("BackButton");
        Host.Run(0.1f);
        Assert.Equal("CubeSkin", Play.App.view.playerView.srMain.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Theory]
    [InlineData(0, 2, 2000, 0, "YOU CAN BUY THAT SKIN", 500)]
    [InlineData(0, 2, 1000, 0, "YOU DON'T HAVE ENOUGH STARS", 1000)]
    [InlineData(0, 1, 1000, 0, "YOUR LEVEL IS TOO LOW", 1000)]
    [InlineData(0, 1, 2000, 0, "YOUR LEVEL IS TOO LOW", 2000)]
    [InlineData(0, 2, 2000, 1, "YOU BOUGHT THAT SKIN", 2000)]
    [InlineData(2, 4, 3000, 0, "YOU CAN BUY THAT ELEMENT", 500)]
    [InlineData(2, 3, 3000, 0, "YOUR LEVEL IS TOO LOW", 3000)]
    public void PageMessageAndBuyFollowLevelThenStarsThenOwnership(int section, int level, int stars, int owned, string message, int starsAfterBuy)
    {
        // Level is checked first, then stars, then ownership. At level 1 even 2000 stars get the
        // level message, and 1000 stars at level 2 fall short of the 1500 skin price. A skin that
        // is already owned reports bought and costs nothing. In the views section element 2 needs
        // level 4 and costs 2500 of the 3000 stars.
        var shop = Open(level, 0, stars);
        shop.ChangeContent(section);
        string key = section == 0 ? "ID2" : "ViewID2";
        PlayerPrefs.SetInt(key, owned);
        var page = Page(shop, 2);
        Assert.Equal(message, Show("ElementInfo"));

        page.SendMessage("BuyElement");
        Assert.Equal(starsAfterBuy, PlayerPrefs.GetInt("allStars"));
        // The key ends at 1 if it was already owned or if the balance dropped, since a lower
        // balance is what marks a purchase.
        Assert.Equal(owned == 1 || starsAfterBuy < stars ? 1 : 0, PlayerPrefs.GetInt(key));
    }

    [Theory]
    [InlineData(0, "current_skin")]
    [InlineData(2, "current_view")]
    public void AnUnownedElementIsNotEquipped(int section, string key)
    {
        // Level 5 but no stars leaves element 1 unowned, so equipping it must keep the equipped
        // key at 0.
        var shop = Open(5, 0, 0);
        shop.ChangeContent(section);
        Page(shop, 1).SendMessage("EquipElement");
        Assert.Equal(0, PlayerPrefs.GetInt(key));
    }
}
