/*
 * Holds the deck as one list of cards and derives every game query from each card's playerIndex
 * and state. The constructor builds the deck, then deals random hands by writing seat numbers onto
 * cards. Later calls mark four-of-a-kind sets as won and count them per seat. CanGoFish reads seat
 * 0 as the pile to draw from. Win-state lookups rely on each card's index matching its position in
 * the list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Model {
    public List<Card> cards = new List<Card>();

    public Model(int playersCount = 4) {
        int i = 0;
        foreach (Card.Suit suit in System.Enum.GetValues(typeof(Card.Suit))) {
            // Values run 2 through 14, giving 13 cards per suit.
            for (int value = 2; value < 15; value++) {
                Card card = new Card();
                card.value = value;
                card.suit = suit;
                // index records the card's position in cards, so SetWinState(card.index) later
                // reaches this same card.
                card.index = i++;
                cards.Add(card);
            }
        }
        InitPlayersCards(playersCount);
    }
    public void InitPlayersCards(int playersCount) {
        List<Card> internalCards = new List<Card>(cards);
        // Hand size shrinks as seats grow: 4 players get 5 cards each, 3 get 6, and 2 get 7.
        int cardsCount = 9 - playersCount;
        for (int i = 0; i < playersCount; i++) {
            // The offset maps the loop counter to a seat number. 4 players take seats 1 to 4, 3
            // players take 1, 3 and 4, and 2 players take 2 and 4, so seat 4 is always dealt.
            int offset = 1;
            if (playersCount == 3 && i >= 1) {
                offset = 2;
            } else if (playersCount == 2) {
                offset = i == 0 ? 2 : 3;
            }
            for (int c = 0; c < cardsCount; c++) {
                // The upper bound is exclusive for the integer overload, and drawing from the
                // shrinking copy means no card is dealt twice.
                int randIndex = Random.Range(0, internalCards.Count);
                Card card = internalCards[randIndex];
                int cardIndex = cards.IndexOf(card);
                card.playerIndex = i + offset;
                cards[cardIndex] = card;
                internalCards.RemoveAt(randIndex);
            }
        }
    }
    public List<Card> GetPlayerCards(int playerIndex) {
        List<Card> playerCards = new List<Card>();
        foreach (Card card in cards) {
            // Won cards are left out, so this is the live hand.
            if (card.playerIndex == playerIndex && card.state != Card.State.Win) {
                playerCards.Add(card);
            }
        }
        return playerCards;
    }
    /// <summary>
    /// Returns every card on the seat whatever its state; callers filter for Win themselves.
    /// </summary>
    public List<Card> GetPlayerWinCards(int playerIndex) {
        List<Card> playerCards = new List<Card>();
        foreach (Card card in cards) {
            if (card.playerIndex == playerIndex) {
                playerCards.Add(card);
            }
        }
        return playerCards;
    }
    public void SetPlayerForCard(int player, int cardindex) {
        cards[cardindex].playerIndex = player;
    }
    public void SetWinState(int cardindex) {
        cards[cardindex].state = Card.State.Win;
    }
    public bool ShouldGameEnd() {
        foreach (Card card in cards) {
            if (card.state == Card.State.Playing) {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Integer division turns won cards into complete sets: 8 won cards give 2, and 7 give 1.
    /// </summary>
    public int GetWinPackCount(int playerindex) {
        List<Card> cards = GetPlayerWinCards(playerindex);
        int count = 0;
        foreach (Card card in cards) {
            if (card.state == Card.State.Win) {
                count++;
            }
        }
        return count / 4;
    }
    /// <summary>
    /// Scans seats 1 to 4 only and keeps every tie. With won counts 0, 0, 4, 4, seats 1 and 2 join
    /// at zero, seat 3 clears them, and the result is [3, 4]. If nobody has won anything, all four
    /// seats are returned.
    /// </summary>
    public List<int> GetWinnerIndexes() {
        int maxCount = 0;
        List<int> winIndexes = new List<int>();
        for (int i = 1; i < 5; i++) {
            List<Card> cards = GetPlayerWinCards(i);
            int count = 0;
            foreach (Card card in cards) {
                if (card.state == Card.State.Win) {
                    count++;
                }
            }
            if (count > maxCount) {
                winIndexes.Clear();
                winIndexes.Add(i);
                maxCount = count;
            } else if (count == maxCount) {
                winIndexes.Add(i);
            }
        }
        return winIndexes;
    }
    /// <summary>
    /// Collects the distinct values in the live hand, in the order they are first met.
    /// </summary>
    public List<int> GetPlayerCardsValues(int playerindex) {
        List<Card> playerCards = GetPlayerCards(playerindex);
        List<int> intValues = new List<int>();
        foreach (Card c in playerCards) {
            if (!intValues.Contains(c.value)) {
                intValues.Add(c.value);
            }
        }
        return intValues;
    }
    /// <summary>
    /// For each value not yet checked, gathers the matching live cards and marks them won when
    /// there are exactly four. Cards already won are outside GetPlayerCards, so finished sets are
    /// not counted again.
    /// </summary>
    public void CheckPacksOfCards(int playerindex) {
        List<Card> cards = GetPlayerCards(playerindex);
        List<int> checkedValues = new List<int>();
        for (int i = 0; i < cards.Count; i++) {
            if (checkedValues.Contains(cards[i].value)) {
                continue;
            }
            checkedValues.Add(cards[i].value);
            int count = 0;
            List<Card> sameValueCards = new List<Card>();
            foreach (Card card in cards) {
                if (card.value == cards[i].value) {
                    count++;
                    sameValueCards.Add(card);
                }
            }
            if (count == 4) {
                foreach (Card card in sameValueCards) {
                    SetWinState(card.index);
                }
            }
        }
    }
    /// <summary>
    /// True while seat 0 still holds cards that are not won.
    /// </summary>
    public bool CanGoFish() {
        return GetPlayerCards(0).Count > 0;
    }
    /// <summary>
    /// True once no card is in the Playing state, which includes an empty deck.
    /// </summary>
    public bool IsGameEnded() {
        foreach (Card card in cards) {
            if (card.state == Card.State.Playing) {
                return false;
            }
        }
        return true;
    }
}
