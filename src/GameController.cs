/*
 * Awake publishes the instance and builds the shared Model for playersCount. CanAskForCard accepts
 * only seats 1 to 3, before game end, while seat 4 holds cards.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    public static GameController instance;
    public int playersCount = 4;

    void Awake()
    {
        instance = this;
        ModelHelper.model = new Model(playersCount);
    }

    public bool CanAskForCard(int index)
    {
        return index >= 1 && index < 4 && !ModelHelper.model.IsGameEnded() && ModelHelper.model.GetPlayerCards(4).Count > 0;
    }
}
