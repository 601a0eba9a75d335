/*
 * Drives one seat on the table. It shows a speech bubble holding either a question about a card
 * value with the asked opponent's sprite, or a "GO FISH" reply. Tapping the seat opens the ask
 * dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour {
    public int index;
    public Text playerName;
    public Image avatar;

    [SerializeField] private GameObject speach;
    [SerializeField] private Image opponent;
    [SerializeField] private Text cardType;
    [SerializeField] private Text goFish;

    public void ShowMessage(string value, Sprite opponentsprite, bool isGoFish) {
        // The two modes clear each other's fields, so a reused bubble never mixes a question with
        // a reply.
        cardType.text = isGoFish ? string.Empty : value.ToString() + " ?";
        opponent.sprite = isGoFish ? null : opponentsprite;
        goFish.text = isGoFish ? "GO FISH" : string.Empty;
        speach.SetActive(true);
    }
    public void HideMessage() {
        speach.SetActive(false);
    }
    public void OnPlayerPressed()
    {
        // Asking needs GameController's consent and at least one live card left on this seat.
        if (GameController.instance.CanAskForCard(index) && ModelHelper.model.GetPlayerCards(index).Count > 0)
        {
            Debug.Log(index);
            AskMessage.instance.ShowMessage(index);
        }
    }
}
