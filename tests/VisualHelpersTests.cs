/*
 * Checks small visual helper components one at a time: toggling a particle container with F2, a
 * static event raised when an animator leaves a state, a curve-driven pair of animators, and
 * materials swapped or copied by tree and shader-fallback components. Tests that need their fields
 * set before activation build the object inactive, pass the values through Add and only then
 * activate it.
 */
using UnityEngine;
using Xunit;

public class VisualHelpersTests : HostTest
{
    [Fact]
    public void DecorativeParticlesToggleTheirContainerOnF2()
    {
        var container = new GameObject("Particles");
        Add<DecorativeParticles>(new GameObject("Decor"), "particlesContainer", container);
        Host.Frame();

        // One F2 press hides the container; the following frame without a press checks that it
        // stays hidden until the next press shows it again.
        Host.Press(KeyCode.F2);
        Host.Frame();
        Assert.False(container.activeSelf);

        Host.Frame();
        Assert.False(container.activeSelf);
        Host.Press(KeyCode.F2);
        Host.Frame();
        Assert.True(container.activeSelf);
    }

    [Fact]
    public void AnimStateLoggerRaisesItsEventWhenTheAnimatorLeavesAState()
    {
        var animator = new GameObject("Unit").AddComponent<Animator>();
        Host.Set(animator, "behaviours", new[] { ScriptableObject.CreateInstance<AnimStateLogger>() });
        int exits = 0;
        System.Action onExit = () => exits++;
        // StateExitHandler is static, so it is detached in finally. Playing Idle from no state
        // counts nothing, while switching to Run leaves Idle and counts one exit.
        AnimStateLogger.StateExitHandler += onExit;
        try
        {
            animator.Play("Idle");
            Assert.Equal(0, exits);
            animator.Play("Run");
            Assert.Equal(1, exits);
        }
        finally
        {
            AnimStateLogger.StateExitHandler -= onExit;
        }
    }

    [Fact]
    public void AnimationByCurveDrivesBothAnimatorsForThreeSeconds()
    {
        var ball = new GameObject("Ball").AddComponent<Animator>();
        var parent = new GameObject("Parent").AddComponent<Animator>();
        // The curve rises from 0 to 1 over its first half and then stays at 1.
        var curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 1));
        var player = Add<AnimationByCurve>(new GameObject("Roller"), "curve", curve, "animator", ball, "parentAnimator", parent);

        player.Play();
        Assert.True(ball.GetCurrentAnimatorStateInfo(0).IsName("Roll"));
        Assert.True(parent.GetCurrentAnimatorStateInfo(0).IsName("MoveBall"));

        // At 0.75 seconds the parent's Progress is expected near 0.25, a quarter of a three-second
        // run, and the ball's near 0.5, the curve's value at 0.25; by 3.25 seconds the ball is
        // back in Empty.
        Host.Run(0.75f);
        Assert.Equal(0.25, parent.GetFloat("Progress"), 0.02);
        Assert.Equal(0.5, ball.GetFloat("Progress"), 0.04);

        Host.Run(2.5f);
        Assert.True(ball.GetCurrentAnimatorStateInfo(0).IsName("Empty"));
    }

    [Fact]
    public void TreeShaderTintsItsOwnCopyOfTheMaterial()
    {
        var shared = new Material();
        var go = new GameObject("Tree");
        // After activation the renderer is expected to hold its own material copy with opacity
        // 0.4, while the shared material keeps 0.
        go.SetActive(false);
        var renderer = Add<SpriteRenderer>(go, "m_Material", shared);
        Add<TreeShader>(go, "_multiplyColor", new Color(1, 0, 0), "_multiplyOpacity", 0.4f);
        go.SetActive(true);

        var multiply = Shader.PropertyToID("_multiplyOpacity");
        Assert.NotSame(shared, renderer.sharedMaterial);
        Assert.Equal(0.4f, renderer.material.GetFloat(multiply));
        Assert.Equal(0f, shared.GetFloat(multiply));
    }

    [Fact]
    public void TreeShaderGivesListedSpritesTheTreeMaterial()
    {
        var treeMaterial = new Material();
        var sprite = new GameObject("Leaf").AddComponent<SpriteRenderer>();
        var go = new GameObject("Forest");
        go.SetActive(false);
        Add<TreeShader>(go, "sprites", new[] { sprite }, "treeMaterial", treeMaterial);
        go.SetActive(true);

        Assert.Same(treeMaterial, sprite.sharedMaterial);
    }

    [Fact]
    public void ShaderAdapterAndDisableOnOldShadersFallBack()
    {
        var fallback = new Material();
        var go = new GameObject("Sprite");
        var renderer = go.AddComponent<SpriteRenderer>();
        Add<ShaderAdapter>(go, "_fallbackMaterial", fallback);
        var fancy = new GameObject("Glow");
        fancy.AddComponent<DisableOnOldShaders>();
        // A single frame is expected to be enough for both components to fall back.
        Host.Frame();

        Assert.Same(fallback, renderer.sharedMaterial);
        Assert.False(fancy.activeSelf);
    }
}
