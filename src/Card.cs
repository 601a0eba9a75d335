/// <summary>
/// Plain data for one card: value, suit, index, seat and play state.
/// </summary>
public class Card {
    public enum Suit { Clubs, Diamonds, Hearts, Spades }
    public enum State { Playing, Win }

    public int value;
    public Suit suit;
    public int index;
    public int playerIndex;
    public State state;
}
