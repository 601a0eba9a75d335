/*
 * Drives the scene that Example.Load builds through the same text commands the console takes, then
 * reads the results from Texts, Images, PlayerPrefs and captured console output. Each Load clears
 * the objects and coroutines. PlayerPrefs, the NotificationCenter's observers and the Console
 * redirection outlive it, though, so every test sets the prefs it relies on, and tests can't run
 * in parallel over this shared static state.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Through the scene as the example builds it.
public class SceneTests
{
    /// <summary>
    /// Offers point at a file under stubs/server, four folders above the build output. WWW reads it
    /// directly, so no server is needed.
    /// </summary>
    static readonly string Offers = "file://" + Path.GetFullPath(AppContext.BaseDirectory + "../../../../stubs/server/api/v1/go-fish/popups/removeads");
    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static string Text(string name) => Get<Text>(name).text;
    /// <summary>
    /// Counts seconds since DateTime.MinValue, the scale on which the tests expect
    /// ShowAdsTime_Seconds to be stored.
    /// </summary>
    static float Now => (float)DateTime.Now.Subtract(DateTime.MinValue).TotalSeconds;
    static bool ButtonShown => Get<Image>("RemoveAds").enabled;

    /// <summary>
    /// Records that an OnGameWon notification reached it.
    /// </summary>
    class Listener : MonoBehaviour
    {
        public bool won;
        void OnGameWon() { won = true; }
    }

    [Fact]
    public void TheNameIsShownAndSaved()
    {
        // The name is saved before Load, so the start-up is expected to show it in both the
        // field's placeholder and the label.
        PlayerName.SetPlayerName("Ann");
        Example.Load(Offers, 4);
        Assert.Equal(("Ann", "Ann"), (Text("Placeholder"), Text("PlayerName")));
        Example.Send("Options SaveUserName");
        Assert.Equal("Ann", PlayerName.GetPlayerName());
        // An empty or all-space name is expected to save as "User"; the split in Send keeps the
        // two spaces as the argument.
        foreach ((string typed, string saved) in new[] { ("Bob", "Bob"), ("", "User"), ("  ", "User") })
        {
            Example.Send("NameField set_text " + typed);
            Example.Send("Options SaveUserName");
            Assert.Equal(saved, PlayerName.GetPlayerName());
        }
    }

    [Fact]
    public void TappingAnotherSeatThatHoldsCardsAsksIt()
    {
        Example.Load(Offers, 4);
        // Seat 4 is outside the 1 to 3 range that CanAskForCard allows, and the prompt must stay
        // empty.
        Example.Send("Player4 OnPlayerPressed");
        Assert.Equal("", Text("AskMessage"));
        Example.Send("Player2 OnPlayerPressed");
        Assert.Equal("Ask player 2 for: " + string.Join(", ", ModelHelper.model.GetPlayerCardsValues(4)), Text("AskMessage"));
        // With two players, seat 1 gets no cards in the deal, so tapping it must ask nothing.
        Example.Load(Offers, 2);
        Example.Send("Player1 OnPlayerPressed");
        Assert.Equal("", Text("AskMessage"));
    }

    [Fact]
    public void TheSpeechBubbleShowsTheAskedRankOrGoFish()
    {
        Example.Load(Offers, 4);
        Player player = Get<Player>("Player1");
        Sprite sprite = new Sprite();
        // With false, the bubble shows the value followed by " ?" and the sprite. With true, it
        // shows GO FISH and clears the sprite.
        player.ShowMessage("7", sprite, false);
        Assert.Equal((true, "7 ?", "", sprite), (GameObject.Find("Speech1").activeSelf, Text("CardType1"), Text("GoFish1"), Get<Image>("Opponent1").sprite));
        player.ShowMessage("7", sprite, true);
        Assert.Equal(("", "GO FISH", (Sprite)null), (Text("CardType1"), Text("GoFish1"), Get<Image>("Opponent1").sprite));
        player.HideMessage();
        Assert.False(GameObject.Find("Speech1").activeSelf);
    }

    [Fact]
    public void EachSeatShowsItsPacks()
    {
        Example.Load(Offers, 4);
        // Values below 4 go to seat 2 and everything else to the pool. After ReloadData, exactly
        // two of seat 2's pack images are expected to be on.
        foreach (Card card in ModelHelper.model.cards) ModelHelper.model.SetPlayerForCard(card.value < 4 ? 2 : 0, card.index);
        ModelHelper.model.CheckPacksOfCards(2);
        NotificationCenter.DefaultCenter().PostNotification("ReloadData");
        Assert.Equal(new[] { 0, 2, 0, 0 }, Enumerable.Range(1, 4).Select(i => Get<WinCardsManager>("WinCards" + i).GetComponentsInChildren<Image>().Count(image => image.enabled)));
    }

    [Theory]
    [InlineData(new[] { 4 }, "You win!", true)]
    [InlineData(new[] { 4, 2 }, "You draw!", false)]
    [InlineData(new[] { 2 }, "You lose!", false)]
    public void TheWinPanelTellsTheResult(int[] winners, string result, bool posted)
    {
        Example.Load(Offers, 4);
        foreach (Card card in ModelHelper.model.cards)
        {
            // Suit picks the owner. With winners {4, 2}, Clubs and Hearts go to seat 4 and
            // Diamonds and Spades to seat 2, an even split that should read as a draw.
            ModelHelper.model.SetPlayerForCard(winners[(int)card.suit % winners.Length], card.index);
            ModelHelper.model.SetWinState(card.index);
        }
        Listener listener = new GameObject("Listener").AddComponent<Listener>();
        NotificationCenter.DefaultCenter().AddObserver(listener, "OnGameWon");
        // Since every card is won, turning the panel on runs its OnEnable; only a win for seat 4
        // must post OnGameWon.
        Example.Send("WinPanel SetActive True");
        Assert.Equal((result, posted), (Text("WinPanel"), listener.won));
    }

    [Theory]
    [InlineData(0, ScreenOrientation.Portrait)]
    [InlineData(1, ScreenOrientation.Portrait)]
    [InlineData(2, ScreenOrientation.LandscapeLeft)]
    [InlineData(3, ScreenOrientation.LandscapeLeft)]
    [InlineData(4, ScreenOrientation.LandscapeLeft)]
    public void TheLevelSetsTheOrientation(int level, ScreenOrientation orientation)
    {
        Example.Load(Offers, 4);
        // The level arrives as a string, and SendMessage converts it to the parameter's type.
        Example.Send("ScreenRotator OnLevelWasLoaded " + level);
        Assert.Equal(orientation, Screen.orientation);
    }

    /// <summary>
    /// Prefs are set before Load because the button state is already judged when loading ends. The
    /// output stays redirected after the test.
    /// </summary>
    static StringWriter LoadOffers(string url = null, int used = 0, float showAdsTime = 0)
    {
        PlayerPrefs.SetInt("UsedRemoveAds", used);
        PlayerPrefs.SetFloat("ShowAdsTime_Seconds", showAdsTime);
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Example.Load(url ?? Offers, 4);
        return output;
    }

    [Fact]
    public void TheOfferShowsItsDialogAndTheAlertOpensItsLink()
    {
        StringWriter output = LoadOffers();
        // DialogManager reads each choice from standard input, so the answers are queued before
        // the tap.
        Console.SetIn(new StringReader("Later\n"));
        Example.Send("PopUpTool RemoveAds");
        Assert.Contains("No ads for a day: Visit our page for a minute. [Visit] [Later]", output.ToString());
        Assert.DoesNotContain("OpenURL", output.ToString());
        Example.Send("PopUpTool AlertViewClicked 1");
        Assert.Contains("OpenURL https://example.com/offer/1", output.ToString());
    }

    [Fact]
    public void ComingBackAfterAMinuteTurnsAdsOffAndMovesOn()
    {
        StringWriter output = LoadOffers();
        Console.SetIn(new StringReader("Visit\nVisit\nLater\n"));
        Example.Send("PopUpTool RemoveAds");
        Assert.Contains("OpenURL https://example.com/offer/1", output.ToString());
        // Returning right after the visit is expected to leave the prefs untouched and keep the
        // button.
        Example.Send("PopUpTool OnApplicationPause False");
        Assert.Equal((0, 0f, true), (PlayerPrefs.GetInt("UsedRemoveAds"), PlayerPrefs.GetFloat("ShowAdsTime_Seconds"), ButtonShown));
        Example.Send("PopUpTool RemoveAds");
        // Moving startTime two minutes back makes the visit look longer than a minute without any
        // waiting.
        typeof(PopUpTool).GetField("startTime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Get<PopUpTool>("PopUpTool"), DateTime.Now.AddMinutes(-2));
        Example.Send("PopUpTool OnApplicationPause False");
        Assert.Equal((1, false), (PlayerPrefs.GetInt("UsedRemoveAds"), ButtonShown));
        // Near 6.4e10 seconds a float steps by 4096, so 8192 seconds of slack covers two rounding
        // steps around the one day.
        Assert.InRange(PlayerPrefs.GetFloat("ShowAdsTime_Seconds") - Now, 24 * 3600 - 8192, 24 * 3600 + 8192);
        Assert.Contains("Banner hidden", output.ToString());
        Example.Send("PopUpTool RemoveAds");
        Assert.Contains("No ads for two days", output.ToString());
    }

    [Theory]
    [InlineData(null, 2)]
    [InlineData("http://127.0.0.1:1/", 0)]
    public void WithNoOfferLeftOrNoAnswerTheButtonHides(string url, int used)
    {
        // Port 1 is expected to have no listener, so the download fails and the button hides just
        // as it does with two offers used.
        LoadOffers(url, used);
        Assert.False(ButtonShown);
    }

    [Fact]
    public void TheButtonHidesWhileAdsAreOff()
    {
        // With ShowAdsTime ten hours ahead, ads are still off, so the button is expected to hide.
        LoadOffers(showAdsTime: Now + 10 * 3600);
        Assert.False(ButtonShown);
    }
}
