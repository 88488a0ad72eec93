/*
 * Drives the Basics and Sequences samples through the test host and checks the transforms they
 * move after each one-second Host.Run, so every assertion depends on the time already run before
 * it.
 */
using UnityEngine;
using Xunit;

public class TweenSampleTests : HostTest
{
    [Fact]
    public void BasicsCubesYoyoBetweenStartAndTheRelativeOffset()
    {
        var cubeA = new GameObject("A").transform;
        var cubeB = new GameObject("B").transform;
        cubeA.position = new Vector3(1, 1, 0);
        var basics = new GameObject("Basics").AddComponent<Basics>();
        basics.cubeA = cubeA;
        basics.cubeB = cubeB;
        Host.Frame();

        // cubeA moves from (1,1,0) to (-1,3,0), an offset of (-2,2,0), and cubeB goes from the
        // origin to that same offset; the next second is expected to bring both back to where they
        // started.
        Host.Run(1f);
        Assert.Equal(new Vector3(-1, 3, 0), cubeA.position);
        Assert.Equal(new Vector3(-2, 2, 0), cubeB.position);

        Host.Run(1f);
        Assert.Equal(new Vector3(1, 1, 0), cubeA.position);
        Assert.Equal(Vector3.zero, cubeB.position);
    }

    [Fact]
    public void SequencesXMoveSpansTheWholeSequence()
    {
        var target = new GameObject("Target").transform;
        new GameObject("Sample").AddComponent<Sequences>().target = target;
        Host.Frame();

        Host.Run(1f);
        Assert.Equal(2f, target.position.x, 2);
        Assert.Equal(2f, target.position.y, 2);
        Assert.Equal(1f, target.localScale.y, 2);

        Host.Run(1f);
        Assert.Equal(4f, target.position.x, 2);
        Assert.Equal(0.2f, target.localScale.y, 2);

        // The second loop plays backwards.
        Host.Run(1f);
        Assert.Equal(2f, target.position.x, 2);
    }
}
