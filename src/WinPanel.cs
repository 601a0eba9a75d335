/*
 * Picks the end-of-game text from GetWinnerIndexes each time the panel is enabled, treating seat 4
 * as the player.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinPanel : MonoBehaviour
{
    void OnEnable()
    {
        Text text = GetComponentInChildren<Text>();
        // Seat 4 alone wins, and seat 4 among tied winners draws. OnGameWon is posted only for an
        // outright win.
        text.text = ModelHelper.model.GetWinnerIndexes().Contains(4) ?
                (ModelHelper.model.GetWinnerIndexes().Count == 1 ? "You win!" : "You draw!") : "You lose!";
        if(text.text == "You win!")
        {
            NotificationCenter.DefaultCenter().PostNotification("OnGameWon");
        }
    }
}
