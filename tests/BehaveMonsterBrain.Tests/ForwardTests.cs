/*
 * Checks how each generated monster brain binds the handlers that run its nodes: by name from the
 * agent when InstantiateTree builds it, through the Set*Forward methods afterwards, and not at all
 * after ResetForwards or for an id the brain lacks. Tests tick single nodes with TickAgent and
 * ResetAgent, or the whole tree with Tick, and compare the agent's Log with the expected order. A
 * node with no bound handler falls through to Monster.Tick and Monster.Reset, so
 * "Name(init)=Result" and "~Name" entries show that nothing was bound.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Behave.Runtime;
using Xunit;
using static BLBehaveMonsterBrain;

public class ForwardTests
{
    // The node ids each brain holds.
    static readonly Dictionary<TreeType, int[]> Ids = new Dictionary<TreeType, int[]>
    {
        [TreeType.SkeletonWorld_HitAndRun] = new[] { 1, 2, 13 },
        [TreeType.SkeletonWorld_FollowAttack] = new[] { 4, 14 },
        [TreeType.SkeletonWorld_FollowAttackNormal] = new[] { 4 },
        [TreeType.SkeletonWorld_HealthAndRun] = new[] { 7, 2, 13 },
        [TreeType.SkeletonWorld_AroundAndAttack] = new[] { 3, 6 },
        [TreeType.SkeletonWorld_CallForHelpAndAttack] = new[] { 9, 4, 14 },
        [TreeType.SkeletonWorld_BossAroundAndAttack] = new[] { 3, 8 },
        [TreeType.SkeletonWorld_HPAndFollowAttack] = new[] { 11, 4, 5 },
        [TreeType.SkeletonWorld_HelpSkillAndFollowAttack] = new[] { 11, 4 },
        [TreeType.SkeletonWorld_AroundAndFollowAttack] = new[] { 3, 4 },
        [TreeType.SkeletonWorld_ExplosAndFollowAttack] = new[] { 10, 4 },
    };

    /// <summary>
    /// Gives MemberData one argument array per key of Ids, so each theory runs once per brain
    /// listed there and a TreeType left out of Ids is not covered by the theories.
    /// </summary>
    public static IEnumerable<object[]> TreeTypes()
    {
        return Ids.Keys.Select(type => new object[] { type });
    }

    // Binds every form a handler can take, in the ways HitAndRun looks them up.
    class HandlerMonster : Monster
    {
        /// <summary>
        /// Bound as the init handler; although it returns Success, the expected log shows the tick
        /// handler still runs in the same first call.
        /// </summary>
        public BehaveResult InitCheckAttackPlayerAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data) { Log.Add("init CheckAttackPlayer"); return BehaveResult.Success; }
        public BehaveResult TickCheckAttackPlayerAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data) { Log.Add("tick CheckAttackPlayer"); return BehaveResult.Failure; }
        /// <summary>
        /// The long-form tick above wins over this short one, since the expected log holds "tick
        /// CheckAttackPlayer" and no "short tick".
        /// </summary>
        public BehaveResult TickCheckAttackPlayerAction(Tree sender) { Log.Add("short tick CheckAttackPlayer"); return BehaveResult.Success; }
        public void ResetCheckAttackPlayerAction(Tree sender) { Log.Add("short reset CheckAttackPlayer"); }
        /// <summary>
        /// Neither accessor appears in the expected log, so the property form goes unused while
        /// methods cover the node's tick and reset.
        /// </summary>
        public BehaveResult CheckAttackPlayerAction { get { Log.Add("get CheckAttackPlayer"); return BehaveResult.Success; } set { Log.Add("set CheckAttackPlayer"); } }

        /// <summary>
        /// Returns int rather than BehaveResult, so it matches no handler form; with no "wrong
        /// init" expected, MoveToTarget starts straight with its tick.
        /// </summary>
        public int InitMoveToTargetAction(Tree sender) { Log.Add("wrong init MoveToTarget"); return 0; }
        public BehaveResult TickMoveToTargetAction(Tree sender) { Log.Add("short tick MoveToTarget"); return BehaveResult.Success; }
        /// <summary>
        /// The getter is never read because the short tick method is bound; the setter still serves
        /// as the reset and receives the node's final Success.
        /// </summary>
        public BehaveResult MoveToTargetAction { get { Log.Add("get MoveToTarget"); return BehaveResult.Failure; } set { Log.Add("set MoveToTarget=" + value); } }

        /// <summary>
        /// With only the property form, the getter is the decorator's tick and the setter its
        /// reset, which comes after its child's reset.
        /// </summary>
        public BehaveResult GetAPathTargetDecorator { get { Log.Add("get GetAPathTarget"); return BehaveResult.Success; } set { Log.Add("set GetAPathTarget=" + value); } }
    }

    [Fact]
    public void HandlersAreBoundByNameWhenTheBrainIsCreated()
    {
        var monster = new HandlerMonster();
        var tree = InstantiateTree(TreeType.SkeletonWorld_HitAndRun, monster);
        // Tick one ends with CheckAttackPlayer failing and the tree Running; tick two has the
        // decorator and MoveToTarget succeed, so the tree reports Success.
        Assert.Equal(BehaveResult.Running, tree.Tick(monster, tree, null));
        Assert.Equal(BehaveResult.Success, tree.Tick(monster, tree, null));
        Assert.Equal(new[]
        {
            "init CheckAttackPlayer", "tick CheckAttackPlayer", "short reset CheckAttackPlayer",
            "get GetAPathTarget", "short tick MoveToTarget", "set MoveToTarget=Success", "set GetAPathTarget=Success",
        }, monster.Log);
    }

    // Answers every node of every brain through a BehaveResult property of its name.
    class PropertyMonster : Monster
    {
        /// <summary>
        /// Returns Running, yet the theory below expects every setter to get Success: ResetAgent on
        /// a lone node hands Success to the property setter.
        /// </summary>
        BehaveResult Get(int id) { Log.Add("get " + NameOf(id)); return BehaveResult.Running; }
        void Set(int id, BehaveResult value) { Log.Add("set " + NameOf(id) + "=" + value); }
        public BehaveResult CheckAttackPlayerAction { get => Get(1); set => Set(1, value); }
        public BehaveResult MoveToTargetAction { get => Get(2); set => Set(2, value); }
        public BehaveResult LookAroundAction { get => Get(3); set => Set(3, value); }
        public BehaveResult FollowAndAttackTargetAction { get => Get(4); set => Set(4, value); }
        public BehaveResult MoveToDestinationAction { get => Get(5); set => Set(5, value); }
        public BehaveResult AttackTargetAction { get => Get(6); set => Set(6, value); }
        public BehaveResult CheckUseHealthSkillAction { get => Get(7); set => Set(7, value); }
        public BehaveResult SelectAndAttackTargetAction { get => Get(8); set => Set(8, value); }
        public BehaveResult CheckHPAndAttackAction { get => Get(9); set => Set(9, value); }
        public BehaveResult CheckStepsAction { get => Get(10); set => Set(10, value); }
        public BehaveResult CheckHPAndLookAroundAction { get => Get(11); set => Set(11, value); }
        public BehaveResult GetAPathTargetDecorator { get => Get(13); set => Set(13, value); }
        public BehaveResult SelectATargetDecorator { get => Get(14); set => Set(14, value); }
    }

    /// <summary>
    /// Clears the log, then ticks each node of the brain with init set and resets it at once, in
    /// Ids order. It returns the monster's own Log list, so the caller has to compare it before the
    /// next call clears it.
    /// </summary>
    static List<string> TickAndResetEachNode(Tree tree, Monster monster, TreeType type)
    {
        monster.Log.Clear();
        foreach (var id in Ids[type])
        {
            tree.TickAgent(monster, id, true, tree, string.Empty, 0f, null);
            tree.ResetAgent(monster, id, tree, string.Empty, 0f, null);
        }
        return monster.Log;
    }

    [Theory]
    [MemberData(nameof(TreeTypes))]
    public void EachBrainBindsItsNodesByNameAndResetForwardsUnbindsThem(TreeType type)
    {
        // A property getter answers the tick with no separate init entry, so each node logs one
        // get and one set.
        var monster = new PropertyMonster();
        var tree = InstantiateTree(type, monster);
        Assert.Equal(Ids[type].SelectMany(id => new[] { "get " + Monster.NameOf(id), "set " + Monster.NameOf(id) + "=Success" }),
            TickAndResetEachNode(tree, monster, type));

        // After ResetForwards the same calls fall through to Monster, even though PropertyMonster
        // still has its properties: nothing is looked up again.
        tree.ResetForwards();
        Assert.Equal(Ids[type].SelectMany(id => new[] { Monster.NameOf(id) + "(init)=Success", "~" + Monster.NameOf(id) }),
            TickAndResetEachNode(tree, monster, type));
    }

    [Theory]
    [MemberData(nameof(TreeTypes))]
    public void ARegisteredHandlerReplacesTheOtherFormsOfItsStep(TreeType type)
    {
        // A plain Monster binds nothing, so every entry comes from the lambdas; each Set*Forward
        // replaces whatever form was bound before for the same step.
        var monster = new Monster();
        var tree = InstantiateTree(type, monster);
        var log = monster.Log;
        foreach (var id in Ids[type])
        {
            log.Clear();
            tree.SetTickForward(id, (Tree s, string sp, float fp, IAgent a, object d) => { log.Add("tick"); return BehaveResult.Running; });
            tree.TickAgent(monster, id, false, tree, string.Empty, 0f, null);
            tree.SetTickForward(id, (Tree s) => { log.Add("short tick"); return BehaveResult.Running; });
            tree.TickAgent(monster, id, false, tree, string.Empty, 0f, null);
            tree.SetTickForward(id, () => { log.Add("property tick"); return BehaveResult.Running; });
            tree.TickAgent(monster, id, false, tree, string.Empty, 0f, null);
            tree.SetTickForward(id, (Tree s, string sp, float fp, IAgent a, object d) => { log.Add("tick again"); return BehaveResult.Running; });
            tree.TickAgent(monster, id, false, tree, string.Empty, 0f, null);

            tree.SetResetForward(id, (Tree s, string sp, float fp, IAgent a, object d) => log.Add("reset"));
            tree.ResetAgent(monster, id, tree, string.Empty, 0f, null);
            tree.SetResetForward(id, (Tree s) => log.Add("short reset"));
            tree.ResetAgent(monster, id, tree, string.Empty, 0f, null);
            tree.SetResetForward(id, (BehaveResult value) => log.Add("property reset=" + value));
            tree.ResetAgent(monster, id, tree, string.Empty, 0f, null);
            tree.SetResetForward(id, (Tree s, string sp, float fp, IAgent a, object d) => log.Add("reset again"));
            tree.ResetAgent(monster, id, tree, string.Empty, 0f, null);

            tree.SetInitForward(id, (Tree s, string sp, float fp, IAgent a, object d) => { log.Add("init"); return BehaveResult.Failure; });
            // This short init replaces the long one just registered, so "init" never appears; its
            // Running, like the later Success, still lets the current tick handler run in the same
            // call.
            tree.SetInitForward(id, (Tree s) => { log.Add("short init"); return BehaveResult.Running; });
            tree.TickAgent(monster, id, true, tree, string.Empty, 0f, null);
            tree.SetInitForward(id, (Tree s, string sp, float fp, IAgent a, object d) => { log.Add("init again"); return BehaveResult.Success; });
            tree.TickAgent(monster, id, true, tree, string.Empty, 0f, null);

            Assert.Equal(new[]
            {
                "tick", "short tick", "property tick", "tick again",
                "reset", "short reset", "property reset=Success", "reset again",
                "short init", "tick again", "init again", "tick again",
            }, log);
        }
    }

    [Theory]
    [MemberData(nameof(TreeTypes))]
    public void AnInitFailureEndsTheStepWithoutItsTickHandler(TreeType type)
    {
        var monster = new Monster();
        var tree = InstantiateTree(type, monster);
        foreach (var id in Ids[type])
        {
            // A failed init makes TickAgent return Failure without calling the tick handler; a
            // later call without init does reach it and returns its Running.
            tree.SetInitForward(id, (Tree s) => BehaveResult.Failure);
            tree.SetTickForward(id, (Tree s) => BehaveResult.Running);
            Assert.Equal(BehaveResult.Failure, tree.TickAgent(monster, id, true, tree, string.Empty, 0f, null));
            Assert.Equal(BehaveResult.Running, tree.TickAgent(monster, id, false, tree, string.Empty, 0f, null));
            Assert.Equal(-1, tree.ActiveID);
        }
        // An empty Log shows that neither call fell through to Monster.
        Assert.Empty(monster.Log);
    }

    [Fact]
    public void RegisteringAnIdTheBrainDoesNotHoldIsLoggedAndChangesNothing()
    {
        // Resources.LogError writes to Console.Error, so the stream is swapped for a StringWriter
        // and restored in finally, even when an assertion fails.
        var error = new StringWriter();
        var standardError = Console.Error;
        Console.SetError(error);
        try
        {
            foreach (var type in Ids.Keys)
            {
                var monster = new Monster();
                var tree = InstantiateTree(type, monster);
                // Takes the lowest id from 1 to 14 that the brain lacks; for HitAndRun with 1, 2
                // and 13 that is 3.
                var absent = Enumerable.Range(1, 14).First(id => !Ids[type].Contains(id));
                tree.SetInitForward(absent, (Tree s, string sp, float fp, IAgent a, object d) => BehaveResult.Failure);
                tree.SetTickForward(absent, (Tree s, string sp, float fp, IAgent a, object d) => BehaveResult.Failure);
                tree.SetResetForward(absent, (Tree s, string sp, float fp, IAgent a, object d) => { });
                tree.SetInitForward(absent, (Tree s) => BehaveResult.Failure);
                tree.SetTickForward(absent, (Tree s) => BehaveResult.Failure);
                tree.SetResetForward(absent, (Tree s) => { });
                tree.SetTickForward(absent, () => BehaveResult.Failure);
                tree.SetResetForward(absent, (BehaveResult value) => { });
                tree.TickAgent(monster, absent, true, tree, string.Empty, 0f, null);
                tree.ResetAgent(monster, absent, tree, string.Empty, 0f, null);
                // The node still reaches Monster with the default Success, so none of the eight
                // registrations took effect.
                Assert.Equal(new[] { Monster.NameOf(absent) + "(init)=Success", "~" + Monster.NameOf(absent) }, monster.Log);
            }
        }
        finally
        {
            Console.SetError(standardError);
        }
        var lines = error.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        // Each failed registration logs one line: eight per brain, 88 for the eleven brains.
        Assert.Equal(8 * Ids.Count, lines.Length);
        // Id 1 is the lowest absent id of FollowAttack and others, and it lies in the action
        // range, not the decorator range.
        Assert.Contains("Unable to register reset forward for ID 1 - IsAction: True, IsDecorator: False.", lines);
    }
}
