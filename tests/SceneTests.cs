using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Through the scene as the example builds it.
public class SceneTests
{
    static readonly string Offers = "file://" + Path.GetFullPath(AppContext.BaseDirectory + "../../../../stubs/server/api/v1/go-fish/popups/removeads");
    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static string Text(string name) => Get<Text>(name).text;

    class Listener : MonoBehaviour
    {
        public bool won;
        void OnGameWon() { won = true; }
    }

    [Fact]
    public void TheNameIsShownAndSaved()
    {
        PlayerName.SetPlayerName("Ann");
        Example.Load(Offers, 4);
        Assert.Equal(("Ann", "Ann"), (Text("Placeholder"), Text("PlayerName")));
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
        Example.Send("Player4 OnPlayerPressed");
        Assert.Equal("", Text("AskMessage"));
        Example.Send("Player2 OnPlayerPressed");
        Assert.Equal("Ask player 2 for: " + string.Join(", ", ModelHelper.model.GetPlayerCardsValues(4)), Text("AskMessage"));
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
            ModelHelper.model.SetPlayerForCard(winners[(int)card.suit % winners.Length], card.index);
            ModelHelper.model.SetWinState(card.index);
        }
        Listener listener = new GameObject("Listener").AddComponent<Listener>();
        NotificationCenter.DefaultCenter().AddObserver(listener, "OnGameWon");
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
        Example.Send("ScreenRotator OnLevelWasLoaded " + level);
        Assert.Equal(orientation, Screen.orientation);
    }
}
