using UnityEngine;
using Xunit;

public class CoreTests
{
    public CoreTests() => PlayerLoop.Reset();

    [Fact]
    public void AnimatorDelayRestoresControllerAfterPointTwoSeconds()
    {
        var go = new GameObject("a");
        var animator = go.AddComponent<Animator>();
        var controller = new RuntimeAnimatorController();
        animator.runtimeAnimatorController = controller;
        go.AddComponent<AnimatorDelay>();
        PlayerLoop.Frame();
        Assert.Null(animator.runtimeAnimatorController);
        PlayerLoop.Run(0.18f);
        Assert.Null(animator.runtimeAnimatorController);
        PlayerLoop.Run(0.04f);
        Assert.Same(controller, animator.runtimeAnimatorController);
    }
}
