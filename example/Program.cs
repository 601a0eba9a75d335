// Plays the Unity engine's part: builds the scene's objects as the editor would, runs its frames and sends it the user's taps.
// Arguments: PopUpTool's address, the number of players. Input lines: <object> <method> [argument]; a dialog's choice is the next line.
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Example
{
    /// <summary>
    /// The first pass has an empty line, so the scene is shown once before any input is read; the
    /// loop ends at end of input. A line that fails, such as an unknown object name, a missing
    /// method word or an argument that can't be converted, has its message printed, and the loop
    /// goes on.
    /// </summary>
    public static void Main(string[] args)
    {
        // A second argument that is not a number makes int.Parse throw here, before any scene
        // exists.
        Load(args.Length > 0 ? args[0] : "http://127.0.0.1:8000/api/v1/go-fish/popups/removeads", args.Length > 1 ? int.Parse(args[1]) : 4);
        for (string line = ""; line != null; line = Console.ReadLine())
        {
            try { if (line != "") Send(line); } catch (Exception e) { Console.WriteLine(e.Message); }
            Show();
        }
    }

    /// <summary>
    /// Fields are set inside build, before LoadScene sends Awake, so GameController's Awake already
    /// sees playersCount when it creates the shared Model.
    /// </summary>
    public static void Load(string popupsUrl, int playersCount)
    {
        SceneManager.LoadScene("1", () =>
        {
            Add<GameController>(new GameObject("GameController"), "playersCount", playersCount);
            GameObject playerName = new GameObject("PlayerName");
            Add<Text>(playerName);
            Add<PlayerName>(playerName);
            GameObject options = new GameObject("Options");
            GameObject nameField = new GameObject("NameField", options);
            Add<Text>(new GameObject("Placeholder", nameField));
            Add<Options>(options, "inputFieldName", Add<InputField>(nameField));
            GameObject removeAds = new GameObject("RemoveAds");
            Add<Button>(removeAds);
            Add<Image>(removeAds);
            Add<RemoveAds>(removeAds);
            Add<Text>(new GameObject("RemoveAdsLabel", removeAds), "text", "Remove ads");
            Add<PopUpTool>(new GameObject("PopUpTool"), "popupsUrl", popupsUrl);
            Add<ScreenRotator>(new GameObject("ScreenRotator"));
            GameObject ask = new GameObject("AskMessage");
            Add<AskMessage>(ask, "text", Add<Text>(ask));
            // All four seats are built whatever playersCount is. Each seat has a hidden speech
            // bubble and 13 disabled pack images, which Show counts.
            for (int i = 1; i < 5; i++)
            {
                GameObject player = new GameObject("Player" + i);
                GameObject speach = new GameObject("Speech" + i, player);
                speach.SetActive(false);
                Add<Player>(player, "index", i, "speach", speach, "opponent", Add<Image>(new GameObject("Opponent" + i, speach)),
                    "cardType", Add<Text>(new GameObject("CardType" + i, speach)), "goFish", Add<Text>(new GameObject("GoFish" + i, speach)));
                GameObject packs = new GameObject("WinCards" + i);
                Add<WinCardsManager>(packs, "playerIndex", i);
                for (int p = 0; p < 13; p++) Add<Image>(new GameObject("Pack", packs), "enabled", false);
            }
            GameObject winPanel = new GameObject("WinPanel");
            Add<Text>(winPanel);
            Add<WinPanel>(winPanel);
            // Because WinPanel is inactive at load, LoadScene skips it; it only gets OnEnable when
            // a "WinPanel SetActive True" line turns it on.
            winPanel.SetActive(false);
        });
        // This drains the coroutines begun by Awake, OnEnable or Start, so the scene has settled
        // before the first line is read.
        Run();
    }

    // A tap or a system event: <object> <method> [argument]; "NameField set_text NAME" types into the name field.
    public static void Send(string line)
    {
        // Splitting into at most three parts keeps spaces in the argument: "NameField set_text"
        // followed by three spaces gives an argument of two spaces. A line of only two words gives
        // "".
        string[] words = line.Split(' ', 3);
        string argument = words.Length > 2 ? words[2] : "";
        // SetActive belongs to GameObject, not to a component, so SendMessage can't reach it; its
        // argument must parse as a bool.
        if (words[1] == "SetActive") GameObject.Find(words[0]).SetActive(bool.Parse(argument));
        else GameObject.Find(words[0]).SendMessage(words[1], argument);
        Run();
    }

    /// <summary>
    /// Frame gives false once only WaitForSeconds waits remain, so a sleeping coroutine is left for
    /// later lines rather than waited out.
    /// </summary>
    public static void Run()
    {
        while (MonoBehaviour.Frame()) Thread.Sleep(1);
    }

    static void Show()
    {
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            if (text.enabled && text.text != "") Console.WriteLine(text.gameObject.name + ": " + text.text);
        Console.WriteLine("Packs: " + string.Join(" ", Enumerable.Range(1, 4).Select(i => "seat " + i + " " +
            GameObject.Find("WinCards" + i).GetComponent<WinCardsManager>().GetComponentsInChildren<Image>().Count(image => image.enabled))));
        Console.WriteLine("Remove ads button: " + (GameObject.Find("RemoveAds").GetComponent<Image>().enabled ? "shown" : "hidden"));
        Console.WriteLine("Orientation: " + Screen.orientation);
    }

    /// <summary>
    /// fields holds name and value pairs. A name that T lacks, or that is private on a base class,
    /// makes GetField give null and SetValue throw.
    /// </summary>
    static T Add<T>(GameObject gameObject, params object[] fields) where T : Component, new()
    {
        T component = gameObject.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        return component;
    }
}
