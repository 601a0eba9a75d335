/*
 * Reads and writes the player's name under the PlayerPrefs key "PlayerName", and shows it on the
 * attached Text when woken.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerName : MonoBehaviour
{
    private void Awake()
    {
        GetComponent<Text>().text = GetPlayerName();

    }

    public static string GetPlayerName()
    {
        // A missing key reads as empty, so the first read stores "User" as the default.
        if (PlayerPrefs.GetString("PlayerName") == string.Empty)
            PlayerPrefs.SetString("PlayerName", "User");
        return PlayerPrefs.GetString("PlayerName");
    }

    public static void SetPlayerName(string name)
    {
        PlayerPrefs.SetString("PlayerName", name);
    }
}
