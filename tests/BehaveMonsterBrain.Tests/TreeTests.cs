/*
 * Drives whole monster brains tick by tick through Monster.Run and checks, line by line, which
 * nodes each tick asked the monster about, which it reset and what the tree returned. Scripted
 * answers fix each node's results, so each test traces one path through a brain: which children
 * run in the same tick, which wait for the next, and what ends the tree. Other tests check the
 * TreeType mapping, Reset, the id ranges and when init is set.
 */
using System;
using System.Linq;
using Behave.Runtime;
using Xunit;
using static BLBehaveMonsterBrain;

public class TreeTests
{
    [Fact]
    public void EveryTreeTypeCreatesItsOwnNamedTree()
    {
        // Type must map each tree back to its TreeType, and the name takes a dot for the
        // underscore, so SkeletonWorld_HitAndRun becomes "SkeletonWorld.HitAndRun".
        foreach (var type in Enum.GetValues<TreeType>().Where(t => t != TreeType.Unknown))
        {
            var tree = InstantiateTree(type, new Monster());
            Assert.Equal(type, Type(tree));
            Assert.Equal(type.ToString().Replace("SkeletonWorld_", "SkeletonWorld."), tree.Name);
        }
        // Unknown and a value outside the enum both give null, and Type(null) gives Unknown.
        Assert.Null(InstantiateTree(TreeType.Unknown, new Monster()));
        Assert.Null(InstantiateTree((TreeType)42, new Monster()));
        Assert.Equal(TreeType.Unknown, Type(null));
    }

    [Fact]
    public void HitAndRunChecksTheAttackThenPathsToTheTarget()
    {
        // CheckAttackPlayer fails and the tree reports Running instead of trying the next child in
        // that tick. GetAPathTarget then runs MoveToTarget, and on tick three the child is reset
        // before its decorator.
        Assert.Equal(new[]
        {
            "CheckAttackPlayer(init)=Failure ~CheckAttackPlayer -> Running",
            "GetAPathTarget(init)=Success MoveToTarget(init)=Running -> Running",
            "GetAPathTarget=Success MoveToTarget=Success ~MoveToTarget ~GetAPathTarget -> Success",
        }, Monster.Run(TreeType.SkeletonWorld_HitAndRun, 3, "CheckAttackPlayer=Failure", "MoveToTarget=Running,Success"));
    }

    [Fact]
    public void FollowAttackFollowsOnlyASelectedTarget()
    {
        // A failing SelectATarget skips its child and resets itself, then the child still running
        // from tick two, and the tree reports Success.
        Assert.Equal(new[]
        {
            "SelectATarget(init)=Success FollowAndAttackTarget(init)=Failure ~FollowAndAttackTarget ~SelectATarget -> Failure",
            "SelectATarget(init)=Success FollowAndAttackTarget(init)=Running -> Running",
            "SelectATarget=Failure ~SelectATarget ~FollowAndAttackTarget -> Success",
        }, Monster.Run(TreeType.SkeletonWorld_FollowAttack, 3, "SelectATarget=Success,Success,Failure", "FollowAndAttackTarget=Failure,Running"));
    }

    [Fact]
    public void FollowAttackNormalFollowsAlone()
    {
        Assert.Equal(new[]
        {
            "FollowAndAttackTarget(init)=Running -> Running",
            "FollowAndAttackTarget=Success ~FollowAndAttackTarget -> Success",
        }, Monster.Run(TreeType.SkeletonWorld_FollowAttackNormal, 2, "FollowAndAttackTarget=Running,Success"));
    }

    [Fact]
    public void HealthAndRunTriesTheHealthSkillThenPaths()
    {
        // CheckUseHealthSkill's Failure leaves the tree Running; the path branch starts only on
        // tick three, and its failing MoveToTarget fails the tree.
        Assert.Equal(new[]
        {
            "CheckUseHealthSkill(init)=Running -> Running",
            "CheckUseHealthSkill=Failure ~CheckUseHealthSkill -> Running",
            "GetAPathTarget(init)=Success MoveToTarget(init)=Failure ~MoveToTarget ~GetAPathTarget -> Failure",
        }, Monster.Run(TreeType.SkeletonWorld_HealthAndRun, 3, "CheckUseHealthSkill=Running,Failure", "MoveToTarget=Failure"));
    }

    [Fact]
    public void AroundAndAttackLooksAroundWhileAttacking()
    {
        // Both actions run in tick one; AttackTarget, already done, is not ticked again.
        Assert.Equal(new[]
        {
            "LookAround(init)=Running AttackTarget(init)=Success ~AttackTarget -> Running",
            "LookAround=Success ~LookAround -> Success",
        }, Monster.Run(TreeType.SkeletonWorld_AroundAndAttack, 2, "LookAround=Running,Success"));
    }

    [Fact]
    public void CallForHelpAndAttackFailsWithItsHealthCheck()
    {
        // The health check's Failure still lets the other branch be ticked before both are reset
        // and the tree fails.
        Assert.Equal(new[]
        {
            "CheckHPAndAttack(init)=Running SelectATarget(init)=Success FollowAndAttackTarget(init)=Running -> Running",
            "CheckHPAndAttack=Failure ~CheckHPAndAttack SelectATarget=Success FollowAndAttackTarget=Running ~SelectATarget ~FollowAndAttackTarget -> Failure",
        }, Monster.Run(TreeType.SkeletonWorld_CallForHelpAndAttack, 2, "CheckHPAndAttack=Running,Failure", "FollowAndAttackTarget=Running"));
    }

    [Fact]
    public void BossAroundAndAttackFailsWithItsAttack()
    {
        Assert.Equal(new[]
        {
            "LookAround(init)=Success ~LookAround SelectAndAttackTarget(init)=Running -> Running",
            "SelectAndAttackTarget=Failure ~SelectAndAttackTarget -> Failure",
        }, Monster.Run(TreeType.SkeletonWorld_BossAroundAndAttack, 2, "SelectAndAttackTarget=Running,Failure"));
    }

    [Fact]
    public void HPAndFollowAttackFollowsThenMovesToItsDestination()
    {
        // With one action failed and one succeeded, tick one stays Running, and MoveToDestination
        // starts only on tick two.
        Assert.Equal(new[]
        {
            "CheckHPAndLookAround(init)=Failure ~CheckHPAndLookAround FollowAndAttackTarget(init)=Success ~FollowAndAttackTarget -> Running",
            "MoveToDestination(init)=Running -> Running",
            "MoveToDestination=Success ~MoveToDestination -> Success",
        }, Monster.Run(TreeType.SkeletonWorld_HPAndFollowAttack, 3, "CheckHPAndLookAround=Failure", "MoveToDestination=Running,Success"));
    }

    [Fact]
    public void HelpSkillAndFollowAttackSucceedsWithBothActions()
    {
        Assert.Equal(new[]
        {
            "CheckHPAndLookAround(init)=Running FollowAndAttackTarget(init)=Running -> Running",
            "CheckHPAndLookAround=Success ~CheckHPAndLookAround FollowAndAttackTarget=Success ~FollowAndAttackTarget -> Success",
        }, Monster.Run(TreeType.SkeletonWorld_HelpSkillAndFollowAttack, 2, "CheckHPAndLookAround=Running,Success", "FollowAndAttackTarget=Running,Success"));
    }

    [Fact]
    public void AroundAndFollowAttackLooksAroundWhileFollowing()
    {
        Assert.Equal(new[]
        {
            "LookAround(init)=Success ~LookAround FollowAndAttackTarget(init)=Running -> Running",
            "FollowAndAttackTarget=Success ~FollowAndAttackTarget -> Success",
        }, Monster.Run(TreeType.SkeletonWorld_AroundAndFollowAttack, 2, "FollowAndAttackTarget=Running,Success"));
    }

    [Fact]
    public void ExplosAndFollowAttackFailsWhenItsStepsRunOut()
    {
        // FollowAndAttackTarget is still ticked after CheckSteps fails, then reset.
        Assert.Equal(new[]
        {
            "CheckSteps(init)=Running FollowAndAttackTarget(init)=Running -> Running",
            "CheckSteps=Failure ~CheckSteps FollowAndAttackTarget=Running ~FollowAndAttackTarget -> Failure",
        }, Monster.Run(TreeType.SkeletonWorld_ExplosAndFollowAttack, 2, "CheckSteps=Running,Failure", "FollowAndAttackTarget=Running"));
    }

    [Fact]
    public void ResetClearsTheLastTickedNodesAndResetsOnlyTheNodesThatRan()
    {
        // GetAPathTarget answering Running keeps it and MoveToTarget active after tick two.
        var monster = new Monster("CheckAttackPlayer=Failure", "GetAPathTarget=Running", "MoveToTarget=Running");
        var tree = InstantiateTree(TreeType.SkeletonWorld_HitAndRun, monster);
        tree.Tick(monster, tree, null);
        tree.Tick(monster, tree, null);
        Assert.Equal((int)ActionType.MoveToTarget, tree.LastTickedAction);
        Assert.Equal((int)DecoratorType.GetAPathTarget, tree.LastTickedDecorator);

        monster.Log.Clear();
        // The first Reset takes the decorator before its child, the reverse of a finishing tick;
        // the second finds nothing active and logs nothing.
        tree.Reset(monster, tree, null);
        tree.Reset(monster, tree, null);
        Assert.Equal(new[] { "~GetAPathTarget", "~MoveToTarget" }, monster.Log);
        Assert.Equal((int)ActionType.Unknown, tree.LastTickedAction);
        Assert.Equal((int)DecoratorType.Unknown, tree.LastTickedDecorator);

        monster.Log.Clear();
        tree.Tick(monster, tree, null);
        Assert.Equal(new[] { "CheckAttackPlayer(init)=Failure", "~CheckAttackPlayer" }, monster.Log);
    }

    [Fact]
    public void IdKindsMeetAtTheEdgesOfTheirRanges()
    {
        // The edges place action ids at 1 through 12 and decorator ids at 13 through 15.
        Assert.Equal(new[] { false, true, true, false }, new[] { 0, 1, 12, 13 }.Select(IsAction));
        Assert.Equal(new[] { false, true, true, false }, new[] { 12, 13, 15, 16 }.Select(IsDecorator));
    }

    [Fact]
    public void InitIsTrueOnlyOnTheFirstTickOfAnActivation()
    {
        // Init is set on the first tick, cleared while the action runs, and set again after its
        // Failure reset it.
        Assert.Equal(new[]
        {
            "FollowAndAttackTarget(init)=Running -> Running",
            "FollowAndAttackTarget=Running -> Running",
            "FollowAndAttackTarget=Failure ~FollowAndAttackTarget -> Failure",
            "FollowAndAttackTarget(init)=Running -> Running",
        }, Monster.Run(TreeType.SkeletonWorld_FollowAttackNormal, 4, "FollowAndAttackTarget=Running,Running,Failure,Running"));
    }

    [Fact]
    public void ASelectorFailsWhenAllChildrenFailedAndASequenceWhenOneFails()
    {
        Assert.Equal(new[]
        {
            "CheckAttackPlayer(init)=Failure ~CheckAttackPlayer -> Running",
            "GetAPathTarget(init)=Success MoveToTarget(init)=Failure ~MoveToTarget ~GetAPathTarget -> Failure",
        }, Monster.Run(TreeType.SkeletonWorld_HitAndRun, 2, "CheckAttackPlayer=Failure", "MoveToTarget=Failure"));
        // FollowAndAttackTarget fails and is reset in tick one, but the tree keeps running on
        // CheckHPAndLookAround and does not tick the failed action again.
        Assert.Equal(new[]
        {
            "CheckHPAndLookAround(init)=Running FollowAndAttackTarget(init)=Failure ~FollowAndAttackTarget -> Running",
            "CheckHPAndLookAround=Running -> Running",
        }, Monster.Run(TreeType.SkeletonWorld_HPAndFollowAttack, 2, "CheckHPAndLookAround=Running", "FollowAndAttackTarget=Failure"));
    }

    [Fact]
    public void HPAndFollowAttackSucceedsWithEitherBranchAndFailsOnlyWhenBothFailed()
    {
        // One Success suffices: the still-running FollowAndAttackTarget is reset and the tree
        // succeeds before MoveToDestination is reached.
        Assert.Equal(new[]
        {
            "CheckHPAndLookAround(init)=Success ~CheckHPAndLookAround FollowAndAttackTarget(init)=Running ~FollowAndAttackTarget -> Success",
        }, Monster.Run(TreeType.SkeletonWorld_HPAndFollowAttack, 1, "FollowAndAttackTarget=Running"));
        Assert.Equal(new[]
        {
            "CheckHPAndLookAround(init)=Failure ~CheckHPAndLookAround FollowAndAttackTarget(init)=Failure ~FollowAndAttackTarget -> Failure",
        }, Monster.Run(TreeType.SkeletonWorld_HPAndFollowAttack, 1, "CheckHPAndLookAround=Failure", "FollowAndAttackTarget=Failure"));
    }

    [Fact]
    public void ARunningDecoratorStillTicksItsChildButDropsItsResult()
    {
        // While SelectATarget answers Running, its child is still ticked, restarting with init,
        // and reset when it ends, but the tree stays Running whatever the child returns.
        Assert.Equal(new[]
        {
            "SelectATarget(init)=Running FollowAndAttackTarget(init)=Success ~FollowAndAttackTarget -> Running",
            "SelectATarget=Running FollowAndAttackTarget(init)=Failure ~FollowAndAttackTarget -> Running",
            "SelectATarget=Success FollowAndAttackTarget(init)=Running -> Running",
        }, Monster.Run(TreeType.SkeletonWorld_FollowAttack, 3, "SelectATarget=Running,Running,Success", "FollowAndAttackTarget=Success,Failure,Running"));
    }
}
