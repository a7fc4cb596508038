/*
 * Checks path finding, blocked moves and pattern collection by laying gems on an emptied board and
 * then reading Main.lb, Main.score and Statistic. Each test calls PlayOnEmptyBoard first, so the
 * board holds only the gems that Lay puts down. Lay takes a colour followed by x,y pairs.
 * Collection runs through CollectAllPossible at a given cell.
 */
using UnityEngine;
using Xunit;

public class BoardTests : GameTest
{
    [Fact]
    public void FindPathComesBackOrderedFromStartToDestinationRoundAWall()
    {
        PlayOnEmptyBoard();
        Lay(LogicalBoard.METAL, 0, 0);
        Lay(LogicalBoard.FIRE, 1, 0, 1, 1);

        var path = Main.lb.FindPath(new Vector2(0, 0), new Vector2(2, 0));

        // Fire at (1,0) and (1,1) forces the route up to y=2, across to x=2 and back down. Both
        // ends are in the list, in walking order.
        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(0, 2), new Vector2(1, 2), new Vector2(2, 2), new Vector2(2, 1), new Vector2(2, 0) }, path);
    }

    [Fact]
    public void WalledInDestinationGivesNoPathAndFreesInput()
    {
        PlayOnEmptyBoard();
        Lay(LogicalBoard.METAL, 0, 0);
        // Fire at (5,6) and (6,5) shuts off the corner (6,6), so no route reaches it and the tap
        // there must leave it empty.
        Lay(LogicalBoard.FIRE, 5, 6, 6, 5);

        Assert.Empty(Main.lb.FindPath(new Vector2(0, 0), new Vector2(6, 6)));
        Run("tap 0 0", "tap 6 6");
        Assert.Equal(LogicalBoard.EMPTY, Main.lb.matrix[6, 6]);

        // A later tap on a reachable cell still moves the gem, which shows the failed move left
        // input free.
        Run("tap 3 3");
        Assert.Equal(LogicalBoard.METAL, Main.lb.matrix[3, 3]);
    }

    // Metal overcomes wood: the three wood gems around the metal one go.
    [Theory]
    [InlineData(3, 3, 2, 3, 3, 4, 4, 3)]  // inner: (3,3) is the metal gem
    [InlineData(3, 4, 3, 3, 2, 4, 3, 5)]  // outer: (3,3) is one of the others
    public void APatternCollectsExactlyTheThreeOthersAndScoresThree(int mx, int my, params int[] others)
    {
        PlayOnEmptyBoard();
        Lay(LogicalBoard.METAL, mx, my);
        Lay(LogicalBoard.WOOD, others);

        // The same pattern is found whether the cell passed in holds the metal gem or one of the
        // wood gems.
        Assert.True(Main.lb.CollectAllPossible(3, 3));

        Assert.Single(Main.lb.GetNotEmpty());
        Assert.Equal(LogicalBoard.METAL, Main.lb.matrix[mx, my]);
        Assert.Equal(3, Main.score.score);
        Assert.Equal(1, Statistic.match3);
    }

    [Fact]
    public void TheWrongColourCollectsNothing()
    {
        PlayOnEmptyBoard();
        Lay(LogicalBoard.METAL, 3, 3);
        Lay(LogicalBoard.WATER, 2, 3, 3, 4, 4, 3);

        // Water is not what metal overcomes, so all four gems stay.
        Assert.False(Main.lb.CollectAllPossible(3, 3));
        Assert.Equal(4, Main.lb.GetNotEmpty().Count);
        Assert.Equal(0, Main.score.score);
    }

    [Fact]
    public void FourNeighboursOfTheOvercomeColourAreCollectedAsMatch4()
    {
        PlayOnEmptyBoard();
        Lay(LogicalBoard.METAL, 3, 3);
        Lay(LogicalBoard.WOOD, 2, 3, 3, 4, 4, 3, 3, 2);

        Assert.True(Main.lb.CollectAllPossible(3, 3));

        Assert.Single(Main.lb.GetNotEmpty());
        Assert.Equal(4, Main.score.score);
        Assert.Equal(1, Statistic.match4);
    }
}
