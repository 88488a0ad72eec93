/*
 * Runs the example program end to end and expects exit code 0, a completed achievement and a
 * three-star win line.
 */
using UnityEngine;
using Xunit;

public class ExampleTests : HostTest
{
    [Fact]
    public void TheExamplePlaysItsLevelToTheWinMenu()
    {
        Assert.Equal(0, Program.Main(new string[0]));
        Assert.Contains("Achievement LEVEL_7_SECOND_ENDING completed!", Host.Log);
        Assert.Contains(Host.Log, line => line.EndsWith("win menu: *** (3 stars); profile stars: 3"));
    }
}
