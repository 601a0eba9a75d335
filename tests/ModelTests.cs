/*
 * Checks the Model directly: how the deal splits the cards between the pool at index 0 and the
 * seats, when cards of one value form a pack, and how game end and winners are judged.
 */
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ModelTests
{
    /// <summary>
    /// Each row sums to 52: 32 + 4×5, 34 + 3×6, 38 + 2×7. A seat with no player, such as seat 2
    /// with three players, gets no cards.
    /// </summary>
    [Theory]
    [InlineData(4, new[] { 32, 5, 5, 5, 5 })]
    [InlineData(3, new[] { 34, 6, 0, 6, 6 })]
    [InlineData(2, new[] { 38, 0, 7, 0, 7 })]
    public void TheDealGivesEachSeatItsCardsAndThePoolTheRest(int players, int[] hands)
    {
        Model model = new Model(players);
        Assert.Equal(hands, Enumerable.Range(0, 5).Select(seat => model.GetPlayerCards(seat).Count));
    }

    static Model AllInThePool()
    {
        Model model = new Model();
        foreach (Card card in model.cards) model.SetPlayerForCard(0, card.index);
        return model;
    }

    [Fact]
    public void FourOfARankMakeAPackAndThreeNone()
    {
        Model model = AllInThePool();
        // This gives seat 4 all four 7s and only three 8s (the spade is left out), so one pack is
        // expected.
        foreach (Card card in model.cards.Where(c => c.value == 7 || c.value == 8 && c.suit != Card.Suit.Spades))
            model.SetPlayerForCard(4, card.index);
        model.CheckPacksOfCards(4);
        Assert.Equal(1, model.GetWinPackCount(4));
        Assert.Equal(new[] { 8, 8, 8 }, model.GetPlayerCards(4).Select(c => c.value));
        Assert.Equal(new[] { 8 }, model.GetPlayerCardsValues(4));
    }

    [Fact]
    public void TheGameEndsOnceEveryCardIsWonAndTheSeatsWithMostWin()
    {
        Model model = AllInThePool();
        Assert.True(model.CanGoFish());
        // Seat 4 gets values below 8, seat 2 values 8 to 13, and seat 1 the rest. Seats 2 and 4
        // are expected to tie until every 8 moves to seat 4.
        foreach (Card card in model.cards) model.SetPlayerForCard(card.value < 8 ? 4 : card.value < 14 ? 2 : 1, card.index);
        Assert.False(model.CanGoFish());
        foreach (Card card in model.cards.Skip(1)) model.SetWinState(card.index);
        Assert.False(model.IsGameEnded() || model.ShouldGameEnd());
        model.SetWinState(0);
        Assert.True(model.IsGameEnded() && model.ShouldGameEnd());
        Assert.Equal(new[] { 2, 4 }, model.GetWinnerIndexes());
        foreach (Card card in model.cards.Where(c => c.value == 8)) model.SetPlayerForCard(4, card.index);
        Assert.Equal(new[] { 4 }, model.GetWinnerIndexes());
    }
}
