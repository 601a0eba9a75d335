/*
 * Edits the stored player name: Awake fills the input field from PlayerName, and SaveUserName
 * writes the field back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Options : MonoBehaviour
{
    [SerializeField] private InputField inputFieldName;

    private void Awake()
    {
        inputFieldName.GetComponentInChildren<Text>().text = PlayerName.GetPlayerName();
        inputFieldName.text = PlayerName.GetPlayerName();
    }

    public void SaveUserName()
    {
        // Only spaces are stripped, so "   " saves as "User" but a tab-only name is kept as typed.
        if (inputFieldName.text == string.Empty || inputFieldName.text.Replace(" ", string.Empty) == string.Empty)
        {
            PlayerName.SetPlayerName("User");
        }
        else
        {
            PlayerName.SetPlayerName(inputFieldName.text);
        }
        
    }
}
