/*
 * Shows one image per completed set for a single seat, refreshed on each "ReloadData"
 * notification.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinCardsManager : MonoBehaviour
{
    [SerializeField] private int playerIndex;
    private Image[] cards;

    void Start()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReloadData");
        cards = GetComponentsInChildren<Image>();
    }

    void ReloadData()
    {
        int count = ModelHelper.model.GetWinPackCount(playerIndex);
        for (int i = 0; i < cards.Length; i++)
        {
            // With 2 sets, the first two images are enabled and the rest hidden.
            // GetComponentsInChildren also includes an Image on this object itself.
            cards[i].enabled = i < count;
        }
    }
}
