/*
 * Awake publishes the component as instance. ShowMessage writes a prompt naming the seat to ask
 * and the values seat 4 holds.
 */
using UnityEngine;
using UnityEngine.UI;

public class AskMessage : MonoBehaviour
{
    public static AskMessage instance;
    [SerializeField] private Text text;

    void Awake()
    {
        instance = this;
    }

    public void ShowMessage(int index)
    {
        text.text = "Ask player " + index + " for: " + string.Join(", ", ModelHelper.model.GetPlayerCardsValues(4));
    }
}
