/*
 * Runs a fixed behaviour tree: a root parallel node over two actions, CheckHPAndLookAround and
 * FollowAndAttackTarget, with the second wrapped in a decorator that passes its result through
 * unchanged. Tick enters Tick0, and each action node dispatches through the sender tree's
 * TickAgent and ResetAgent. Those methods map an action ID to delegates that were registered with
 * the Set*Forward methods or found on the agent by ReflectForwards. When no delegate is
 * registered, they fall back to the agent's own Tick and Reset. Per-node rst flags make each Reset
 * call ResetAgent only for nodes that ticked since their last reset, and init flags pass init =
 * true on the first tick of each run.
 */
using System;
using Behave.Runtime;

public class BTBehaveMonsterBrainC0T8 : Tree
{
    /// <summary>
    /// With reflectAgent true, the agent's public Init/Tick/Reset methods and properties named
    /// after the two actions are bound as forwards, so TickAgent calls them instead of the agent's
    /// generic Tick.
    /// </summary>
    internal BTBehaveMonsterBrainC0T8(IAgent agent, bool reflectAgent)
    {
        Core.Init();
        base.Init(agent);

        if (reflectAgent) ReflectForwards(agent);
    }

    /// <summary>
    /// Same as the two-argument constructor with reflectAgent true.
    /// </summary>
    internal BTBehaveMonsterBrainC0T8(IAgent agent)
        : this(agent, true)
    {
    }

    /// <summary>
    /// Written on every Tick from Resources.Time and read back through LastTickTime.
    /// </summary>
    float lastTickTime;
    /// <summary>
    /// Holds the int value of whichever of LastTickedAction or LastTickedDecorator was assigned
    /// last, because both setters write it.
    /// </summary>
    int lastTicked;
    BLBehaveMonsterBrain.ContextType activeContext;
    bool m_Init;

    int activeComponent = -1;
    /// <summary>
    /// The action ID being dispatched by TickAgent or ResetAgent. Every exit from those methods
    /// sets it back to -1, so between calls ActiveID reads -1.
    /// </summary>
    int activeID = -1;
    BLBehaveMonsterBrain.ActionType lastTickedAction = BLBehaveMonsterBrain.ActionType.Unknown;
    BLBehaveMonsterBrain.DecoratorType lastTickedDecorator = BLBehaveMonsterBrain.DecoratorType.Unknown;
    /// <summary>
    /// True when the next tick of node 1 or node 3 starts a new run. It is passed as TickAgent's
    /// init argument, so init forwards fire only on a run's first tick and not on the Running ticks
    /// after it.
    /// </summary>
    bool init1 = true;
    bool init3 = true;

    /// <summary>
    /// Creates the tree without an agent, so no forwards exist until Set*Forward or ReflectForwards
    /// is called.
    /// </summary>
    internal BTBehaveMonsterBrainC0T8()
    {
        Core.Init();
    }

    public override int ActiveContext { get { return (int)activeContext; } }
    public override float Frequency { get { return 1f; } }

    public override int ActiveID { get { return activeID; } }
    public override int LastTicked { get { return lastTicked; } }

    /// <summary>
    /// The setter also updates lastTicked. Tick1 and Tick3 assign this property on the sender after
    /// each action tick.
    /// </summary>
    public override int LastTickedAction
    {
        get { return (int)lastTickedAction; }
        set { lastTickedAction = (BLBehaveMonsterBrain.ActionType)value; lastTicked = (int)lastTickedAction; }
    }

    /// <summary>
    /// Shares lastTicked with LastTickedAction, so LastTicked reports whichever of the two setters
    /// ran most recently.
    /// </summary>
    public override int LastTickedDecorator
    {
        get { return (int)lastTickedDecorator; }
        set { lastTickedDecorator = (BLBehaveMonsterBrain.DecoratorType)value; lastTicked = (int)lastTickedDecorator; }
    }

    public override float LastTickTime { get { return lastTickTime; } }

    /// <summary>
    /// Name is also returned by ToString, so the tree prints under this name.
    /// </summary>
    public override string Name { get { return "SkeletonWorld.HelpSkillAndFollowAttack"; } }
    public override string ToString() { return Name; }

    public override int ActiveComponent { get { return activeComponent; } }
    public override bool TickInit { get { return m_Init; } }
    public override int DataSize { get { return 53; } }
    public override bool DebugAvailable { get { return false; } }

    public override object AssetData { get { return null; } }
    public override object ActiveAssetComponent { get { return null; } }
    public override object ActiveReferenceTree { get { return null; } }

    /// <summary>
    /// Takes the sender's context, records the tick time, then runs the root parallel once.
    /// </summary>
    public override BehaveResult Tick(IAgent agent, Tree sender, object data)
    {
        activeContext = (BLBehaveMonsterBrain.ContextType)sender.ActiveContext;
        lastTickTime = Resources.Time;

        BehaveResult result = Tick0(agent, sender, data);

        // Only Success or Failure ends a run, and the reset runs here only when this tree is its
        // own sender; with another sender the result is simply returned. Tick0 has already called
        // Reset0 on completion, so this Reset clears the tracked action, decorator and context,
        // and Reset0 returns at once because rst0 is false.
        if (result != BehaveResult.Running && sender == this) Reset(agent, sender, data);
        return result;
    }

    /// <summary>
    /// Sets the tracked action, decorator and context back to Unknown before the node resets. Those
    /// resets run only for nodes whose rst flag is set.
    /// </summary>
    public override void Reset(IAgent agent, Tree sender, object data)
    {
        lastTickedAction = BLBehaveMonsterBrain.ActionType.Unknown;
        lastTickedDecorator = BLBehaveMonsterBrain.DecoratorType.Unknown;
        activeContext = BLBehaveMonsterBrain.ContextType.Unknown;

        Reset0(agent, sender, data);
    }

    /// <summary>
    /// Dispatches one tick of an action ID. The init delegate runs only when init is true, then a
    /// tick delegate runs if one is registered; otherwise the agent's Tick handles the ID.
    /// </summary>
    public override BehaveResult TickAgent(IAgent agent, int id, bool init, Tree sender, string stringParameter, float floatParameter, object data)
    {
        activeID = id;
        m_Init = init;

        BehaveResult result;

        switch (id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget:
                {
                    // The five-argument init form is preferred over the one-argument form. A
                    // Failure from init ends this tick with Failure, and the tick delegate is not
                    // called.
                    if (init)
                    {
                        if (AIFFollowAndAttackTarget != null) { if (AIFFollowAndAttackTarget(sender, stringParameter, floatParameter, agent, data) == BehaveResult.Failure) { activeID = -1; return BehaveResult.Failure; } }
                        else if (AIFSFollowAndAttackTarget != null) { if (AIFSFollowAndAttackTarget(sender) == BehaveResult.Failure) { activeID = -1; return BehaveResult.Failure; } }
                    }

                    // The tick forms are tried in this order: five arguments, then the sender
                    // only, then the property form with no arguments. The Set*Forward methods keep
                    // at most one of them non-null.
                    if (ATFFollowAndAttackTarget != null) { result = ATFFollowAndAttackTarget(sender, stringParameter, floatParameter, agent, data); activeID = -1; return result; }
                    else if (ATFSFollowAndAttackTarget != null) { result = ATFSFollowAndAttackTarget(sender); activeID = -1; return result; }
                    else if (ATFPFollowAndAttackTarget != null) { result = ATFPFollowAndAttackTarget(); activeID = -1; return result; }
                    // Reached only when no tick delegate is registered. Control then goes on to
                    // agent.Tick, even if an init delegate already ran above.
                    break;
                }
            case (int)BLBehaveMonsterBrain.ActionType.CheckHPAndLookAround:
                {
                    if (init)
                    {
                        if (AIFCheckHPAndLookAround != null) { if (AIFCheckHPAndLookAround(sender, stringParameter, floatParameter, agent, data) == BehaveResult.Failure) { activeID = -1; return BehaveResult.Failure; } }
                        else if (AIFSCheckHPAndLookAround != null) { if (AIFSCheckHPAndLookAround(sender) == BehaveResult.Failure) { activeID = -1; return BehaveResult.Failure; } }
                    }

                    if (ATFCheckHPAndLookAround != null) { result = ATFCheckHPAndLookAround(sender, stringParameter, floatParameter, agent, data); activeID = -1; return result; }
                    else if (ATFSCheckHPAndLookAround != null) { result = ATFSCheckHPAndLookAround(sender); activeID = -1; return result; }
                    else if (ATFPCheckHPAndLookAround != null) { result = ATFPCheckHPAndLookAround(); activeID = -1; return result; }
                    break;
                }
        }

        // Fallback for IDs without a tick delegate, including IDs that match neither case. The
        // agent receives the same init flag.
        result = agent.Tick(sender, init);

        activeID = -1;
        return result;
    }

    /// <summary>
    /// Same dispatch as TickAgent, for resets: one registered reset delegate runs, or agent.Reset
    /// when none is registered.
    /// </summary>
    public override void ResetAgent(IAgent agent, int id, Tree sender, string stringParameter, float floatParameter, object data)
    {
        activeID = id;

        switch (id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget:
                {
                    if (ARFFollowAndAttackTarget != null) { ARFFollowAndAttackTarget(sender, stringParameter, floatParameter, agent, data); activeID = -1; return; }
                    else if (ARFSFollowAndAttackTarget != null) { ARFSFollowAndAttackTarget(sender); activeID = -1; return; }
                    else if (ARFPFollowAndAttackTarget != null) { ARFPFollowAndAttackTarget(BehaveResult.Success); activeID = -1; return; }
                    break;
                }
            case (int)BLBehaveMonsterBrain.ActionType.CheckHPAndLookAround:
                {
                    if (ARFCheckHPAndLookAround != null) { ARFCheckHPAndLookAround(sender, stringParameter, floatParameter, agent, data); activeID = -1; return; }
                    else if (ARFSCheckHPAndLookAround != null) { ARFSCheckHPAndLookAround(sender); activeID = -1; return; }
                    else if (ARFPCheckHPAndLookAround != null) { ARFPCheckHPAndLookAround(BehaveResult.Success); activeID = -1; return; }
                    break;
                }
        }

        // Fallback for IDs without a reset delegate.
        agent.Reset(sender);
        activeID = -1;
    }

    /// <summary>
    /// Storing a non-null delegate clears the one-argument init form for the same action, so
    /// TickAgent sees at most one. Passing null clears only this form and leaves the other one as
    /// it is. Any other ID is logged through Resources.LogError and nothing is stored.
    /// </summary>
    public override void SetInitForward(int id, TickForward init)
    {
        switch (id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget:
                AIFFollowAndAttackTarget = init;
                if (init != null) AIFSFollowAndAttackTarget = null;
                break;
            case (int)BLBehaveMonsterBrain.ActionType.CheckHPAndLookAround:
                AIFCheckHPAndLookAround = init;
                if (init != null) AIFSCheckHPAndLookAround = null;
                break;
            default:
                Resources.LogError("Unable to register init forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Each action has three tick forms. Storing a non-null one nulls the other two, so the form
    /// registered last wins. Example: a short form registered earlier, then a full form here,
    /// leaves only the full form.
    /// </summary>
    public override void SetTickForward(int id, TickForward tick)
    {
        switch (id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget:
                ATFFollowAndAttackTarget = tick;
                if (tick != null) ATFSFollowAndAttackTarget = null;
                if (tick != null) ATFPFollowAndAttackTarget = null;
                break;
            case (int)BLBehaveMonsterBrain.ActionType.CheckHPAndLookAround:
                ATFCheckHPAndLookAround = tick;
                if (tick != null) ATFSCheckHPAndLookAround = null;
                if (tick != null) ATFPCheckHPAndLookAround = null;
                break;
            default:
                Resources.LogError("Unable to register tick forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Works like SetTickForward, for the three reset forms.
    /// </summary>
    public override void SetResetForward(int id, ResetForward reset)
    {
        switch (id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget:
                ARFFollowAndAttackTarget = reset;
                if (reset != null) ARFSFollowAndAttackTarget = null;
                if (reset != null) ARFPFollowAndAttackTarget = null;
                break;
            case (int)BLBehaveMonsterBrain.ActionType.CheckHPAndLookAround:
                ARFCheckHPAndLookAround = reset;
                if (reset != null) ARFSCheckHPAndLookAround = null;
                if (reset != null) ARFPCheckHPAndLookAround = null;
                break;
            default:
                Resources.LogError("Unable to register reset forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Mirror of the full-form SetInitForward: a non-null value here clears the full init form.
    /// </summary>
    public override void SetInitForward(int id, TickForwardShort init)
    {
        switch (id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget:
                AIFSFollowAndAttackTarget = init;
                if (init != null) AIFFollowAndAttackTarget = null;
                break;
            case (int)BLBehaveMonsterBrain.ActionType.CheckHPAndLookAround:
                AIFSCheckHPAndLookAround = init;
                if (init != null) AIFCheckHPAndLookAround = null;
                break;
            default:
                Resources.LogError("Unable to register init forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// A non-null value clears the full and property tick forms for the action.
    /// </summary>
    public override void SetTickForward(int id, TickForwardShort tick)
    {
        switch (id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget:
                ATFSFollowAndAttackTarget = tick;
                if (tick != null) ATFFollowAndAttackTarget = null;
                if (tick != null) ATFPFollowAndAttackTarget = null;
                break;
            case (int)BLBehaveMonsterBrain.ActionType.CheckHPAndLookAround:
                ATFSCheckHPAndLookAround = tick;
                if (tick != null) ATFCheckHPAndLookAround = null;
                if (tick != null) ATFPCheckHPAndLookAround = null;
                break;
            default:
                Resources.LogError("Unable to register tick forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// A non-null value clears the full and property reset forms for the action.
    /// </summary>
    public override void SetResetForward(int id, ResetForwardShort reset)
    {
        switch (id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget:
                ARFSFollowAndAttackTarget = reset;
                if (reset != null) ARFFollowAndAttackTarget = null;
                if (reset != null) ARFPFollowAndAttackTarget = null;
                break;
            case (int)BLBehaveMonsterBrain.ActionType.CheckHPAndLookAround:
                ARFSCheckHPAndLookAround = reset;
                if (reset != null) ARFCheckHPAndLookAround = null;
                if (reset != null) ARFPCheckHPAndLookAround = null;
                break;
            default:
                Resources.LogError("Unable to register reset forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// The property form takes no arguments. A non-null value clears the full and short tick forms.
    /// </summary>
    public override void SetTickForward(int id, TickForwardProperty tick)
    {
        switch (id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget:
                ATFPFollowAndAttackTarget = tick;
                if (tick != null) ATFFollowAndAttackTarget = null;
                if (tick != null) ATFSFollowAndAttackTarget = null;
                break;
            case (int)BLBehaveMonsterBrain.ActionType.CheckHPAndLookAround:
                ATFPCheckHPAndLookAround = tick;
                if (tick != null) ATFCheckHPAndLookAround = null;
                if (tick != null) ATFSCheckHPAndLookAround = null;
                break;
            default:
                Resources.LogError("Unable to register tick forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// The property form receives a BehaveResult. A non-null value clears the full and short reset
    /// forms.
    /// </summary>
    public override void SetResetForward(int id, ResetForwardProperty reset)
    {
        switch (id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget:
                ARFPFollowAndAttackTarget = reset;
                if (reset != null) ARFFollowAndAttackTarget = null;
                if (reset != null) ARFSFollowAndAttackTarget = null;
                break;
            case (int)BLBehaveMonsterBrain.ActionType.CheckHPAndLookAround:
                ARFPCheckHPAndLookAround = reset;
                if (reset != null) ARFCheckHPAndLookAround = null;
                if (reset != null) ARFSCheckHPAndLookAround = null;
                break;
            default:
                Resources.LogError("Unable to register reset forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Finds members on target by name and signature and registers them for each action in turn.
    /// Lookup order is the full five-parameter method, then the (Tree) method, then a BehaveResult
    /// property whose getter serves as tick and whose setter serves as reset. A kind with nothing
    /// found registers nothing, so any earlier forward of that kind stays.
    /// </summary>
    public override void ReflectForwards(object target)
    {
        // With a null target, no lookup runs and existing forwards are unchanged.
        if (target == null) return;

        System.Type targetType = target.GetType();

        System.Reflection.MethodInfo M;
        System.Reflection.MethodInfo InitM;
        System.Reflection.MethodInfo TickM;
        System.Reflection.MethodInfo ResetM;

        bool isInitShort;
        bool isTickShort;
        bool isResetShort;

        isInitShort = false;
        isTickShort = false;
        isResetShort = false;
        bool isTickProperty = false;
        bool isResetProperty = false;

        // Looks for a public instance method taking (Tree, string, float, IAgent, object). A match
        // whose return type is not BehaveResult is discarded, as if it were absent.
        M = targetType.GetMethod("InitFollowAndAttackTargetAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree), typeof(string), typeof(float), typeof(IAgent), typeof(object) }, null);
        if (M != null) { if (M.ReturnType != typeof(BehaveResult)) M = null; }

        InitM = M;

        M = targetType.GetMethod("TickFollowAndAttackTargetAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree), typeof(string), typeof(float), typeof(IAgent), typeof(object) }, null);
        if (M != null) { if (M.ReturnType != typeof(BehaveResult)) M = null; }

        TickM = M;

        // Reset methods must return void; any other return type is discarded.
        M = targetType.GetMethod("ResetFollowAndAttackTargetAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree), typeof(string), typeof(float), typeof(IAgent), typeof(object) }, null);
        if (M != null) { if (M.ReturnType != typeof(void)) M = null; }

        ResetM = M;

        // The (Tree) overload is tried only when no full-signature method was accepted, so the
        // full form wins when both exist.
        if (InitM == null)
        {
            M = targetType.GetMethod("InitFollowAndAttackTargetAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree) }, null);
            if (M != null) { if (M.ReturnType != typeof(BehaveResult)) M = null; }

            InitM = M;

            // isInitShort, isTickShort and isResetShort are set only when the short overload is what
            // was found. They pick the delegate type below, and that type must match the method's
            // signature or CreateDelegate throws.
            isInitShort = InitM != null;
        }

        if (TickM == null)
        {
            M = targetType.GetMethod("TickFollowAndAttackTargetAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree) }, null);
            if (M != null) { if (M.ReturnType != typeof(BehaveResult)) M = null; }

            TickM = M;

            isTickShort = TickM != null;
        };

        if (ResetM == null)
        {
            M = targetType.GetMethod("ResetFollowAndAttackTargetAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree) }, null);
            if (M != null) { if (M.ReturnType != typeof(void)) M = null; }

            ResetM = M;

            isResetShort = ResetM != null;
        };

        // The property must be public, instance, of type BehaveResult and have no index
        // parameters. It fills only tick or reset slots that no method filled.
        System.Reflection.PropertyInfo P = targetType.GetProperty("FollowAndAttackTargetAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, typeof(BehaveResult), new System.Type[0], null);

        if (P != null)
        {
            if (TickM == null) { TickM = P.GetGetMethod(); isTickProperty = true; };
            // GetSetMethod returns null for a property without a public setter. ResetM then stays
            // null, no reset is registered, and isResetProperty is unused.
            if (ResetM == null) { ResetM = P.GetSetMethod(); isResetProperty = true; };
        }

        // Registration goes through Set*Forward, which clears the other forms of the same kind. A
        // found member therefore replaces any earlier forward of that kind.
        if (InitM != null)
        {
            if (isInitShort) SetInitForward((int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget, (TickForwardShort)System.Delegate.CreateDelegate(typeof(TickForwardShort), target, InitM));
            else SetInitForward((int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget, (TickForward)System.Delegate.CreateDelegate(typeof(TickForward), target, InitM));
        }

        if (TickM != null)
        {
            // The property flag is checked first because it means TickM is the getter, which only
            // the no-argument delegate type fits.
            if (isTickProperty) SetTickForward((int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget, (TickForwardProperty)System.Delegate.CreateDelegate(typeof(TickForwardProperty), target, TickM));
            else if (isTickShort) SetTickForward((int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget, (TickForwardShort)System.Delegate.CreateDelegate(typeof(TickForwardShort), target, TickM));
            else SetTickForward((int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget, (TickForward)System.Delegate.CreateDelegate(typeof(TickForward), target, TickM));
        }

        if (ResetM != null)
        {
            if (isResetProperty) SetResetForward((int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget, (ResetForwardProperty)System.Delegate.CreateDelegate(typeof(ResetForwardProperty), target, ResetM));
            else if (isResetShort) SetResetForward((int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget, (ResetForwardShort)System.Delegate.CreateDelegate(typeof(ResetForwardShort), target, ResetM));
            else SetResetForward((int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget, (ResetForward)System.Delegate.CreateDelegate(typeof(ResetForward), target, ResetM));
        }

        // The flags are reused for the second action. Clearing them keeps the first action's
        // choice from selecting the delegate type for CheckHPAndLookAround.
        isInitShort = false;
        isTickShort = false;
        isResetShort = false;
        isTickProperty = false;
        isResetProperty = false;

        // Same lookup and registration sequence as above, for CheckHPAndLookAround.
        M = targetType.GetMethod("InitCheckHPAndLookAroundAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree), typeof(string), typeof(float), typeof(IAgent), typeof(object) }, null);
        if (M != null) { if (M.ReturnType != typeof(BehaveResult)) M = null; }

        InitM = M;

        M = targetType.GetMethod("TickCheckHPAndLookAroundAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree), typeof(string), typeof(float), typeof(IAgent), typeof(object) }, null);
        if (M != null) { if (M.ReturnType != typeof(BehaveResult)) M = null; }

        TickM = M;

        M = targetType.GetMethod("ResetCheckHPAndLookAroundAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree), typeof(string), typeof(float), typeof(IAgent), typeof(object) }, null);
        if (M != null) { if (M.ReturnType != typeof(void)) M = null; }

        ResetM = M;

        if (InitM == null)
        {
            M = targetType.GetMethod("InitCheckHPAndLookAroundAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree) }, null);
            if (M != null) { if (M.ReturnType != typeof(BehaveResult)) M = null; }

            InitM = M;

            isInitShort = InitM != null;
        }

        if (TickM == null)
        {
            M = targetType.GetMethod("TickCheckHPAndLookAroundAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree) }, null);
            if (M != null) { if (M.ReturnType != typeof(BehaveResult)) M = null; }

            TickM = M;

            isTickShort = TickM != null;
        };

        if (ResetM == null)
        {
            M = targetType.GetMethod("ResetCheckHPAndLookAroundAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree) }, null);
            if (M != null) { if (M.ReturnType != typeof(void)) M = null; }

            ResetM = M;

            isResetShort = ResetM != null;
        };

        // The property lookup uses the same rules as for FollowAndAttackTarget and fills only
        // empty tick or reset slots.
        P = targetType.GetProperty("CheckHPAndLookAroundAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, typeof(BehaveResult), new System.Type[0], null);

        if (P != null)
        {
            if (TickM == null) { TickM = P.GetGetMethod(); isTickProperty = true; };
            if (ResetM == null) { ResetM = P.GetSetMethod(); isResetProperty = true; };
        }

        if (InitM != null)
        {
            if (isInitShort) SetInitForward((int)BLBehaveMonsterBrain.ActionType.CheckHPAndLookAround, (TickForwardShort)System.Delegate.CreateDelegate(typeof(TickForwardShort), target, InitM));
            else SetInitForward((int)BLBehaveMonsterBrain.ActionType.CheckHPAndLookAround, (TickForward)System.Delegate.CreateDelegate(typeof(TickForward), target, InitM));
        }

        if (TickM != null)
        {
            if (isTickProperty) SetTickForward((int)BLBehaveMonsterBrain.ActionType.CheckHPAndLookAround, (TickForwardProperty)System.Delegate.CreateDelegate(typeof(TickForwardProperty), target, TickM));
            else if (isTickShort) SetTickForward((int)BLBehaveMonsterBrain.ActionType.CheckHPAndLookAround, (TickForwardShort)System.Delegate.CreateDelegate(typeof(TickForwardShort), target, TickM));
            else SetTickForward((int)BLBehaveMonsterBrain.ActionType.CheckHPAndLookAround, (TickForward)System.Delegate.CreateDelegate(typeof(TickForward), target, TickM));
        }

        if (ResetM != null)
        {
            if (isResetProperty) SetResetForward((int)BLBehaveMonsterBrain.ActionType.CheckHPAndLookAround, (ResetForwardProperty)System.Delegate.CreateDelegate(typeof(ResetForwardProperty), target, ResetM));
            else if (isResetShort) SetResetForward((int)BLBehaveMonsterBrain.ActionType.CheckHPAndLookAround, (ResetForwardShort)System.Delegate.CreateDelegate(typeof(ResetForwardShort), target, ResetM));
            else SetResetForward((int)BLBehaveMonsterBrain.ActionType.CheckHPAndLookAround, (ResetForward)System.Delegate.CreateDelegate(typeof(ResetForward), target, ResetM));
        }
    }

    /// <summary>
    /// Nulls all sixteen delegates. Afterwards every action falls back to agent.Tick and
    /// agent.Reset until forwards are registered again.
    /// </summary>
    public override void ResetForwards()
    {
        AIFFollowAndAttackTarget = null;
        AIFSFollowAndAttackTarget = null;
        ATFFollowAndAttackTarget = null;
        ATFSFollowAndAttackTarget = null;
        ATFPFollowAndAttackTarget = null;
        ARFFollowAndAttackTarget = null;
        ARFSFollowAndAttackTarget = null;
        ARFPFollowAndAttackTarget = null;
        AIFCheckHPAndLookAround = null;
        AIFSCheckHPAndLookAround = null;
        ATFCheckHPAndLookAround = null;
        ATFSCheckHPAndLookAround = null;
        ATFPCheckHPAndLookAround = null;
        ARFCheckHPAndLookAround = null;
        ARFSCheckHPAndLookAround = null;
        ARFPCheckHPAndLookAround = null;
    }

    /// <summary>
    /// Delegates read by TickAgent and ResetAgent, eight per action: two init forms, three tick
    /// forms and three reset forms. Set*Forward keeps at most one non-null per kind, and
    /// ResetForwards nulls them all.
    /// </summary>
    TickForward AIFFollowAndAttackTarget;
    TickForwardShort AIFSFollowAndAttackTarget;
    TickForward ATFFollowAndAttackTarget;
    TickForwardShort ATFSFollowAndAttackTarget;
    TickForwardProperty ATFPFollowAndAttackTarget;
    ResetForward ARFFollowAndAttackTarget;
    ResetForwardShort ARFSFollowAndAttackTarget;
    ResetForwardProperty ARFPFollowAndAttackTarget;
    TickForward AIFCheckHPAndLookAround;
    TickForwardShort AIFSCheckHPAndLookAround;
    TickForward ATFCheckHPAndLookAround;
    TickForwardShort ATFSCheckHPAndLookAround;
    TickForwardProperty ATFPCheckHPAndLookAround;
    ResetForward ARFCheckHPAndLookAround;
    ResetForwardShort ARFSCheckHPAndLookAround;
    ResetForwardProperty ARFPCheckHPAndLookAround;

    // PARALLEL
    BehaveResult Tick0(IAgent agent, Tree sender, object data)
    {
        // Marks the root as ticked so that Reset0 does its work.
        rst0 = true;

        bool isFailed = false;

        // Call the Parallel's components.
        if (!comp0_0)
        {
            // A child that returns Running leaves both flags unchanged, and the same child is
            // ticked again next time.
            BehaveResult result0_0 = Tick1(agent, sender, data);
            if (result0_0 == BehaveResult.Success) { comp0_0 = true; }
            else if (result0_0 == BehaveResult.Failure) { isFailed = true; }
        }

        // The guard skips a child that already succeeded in this run. Example: on tick 1
        // CheckHPAndLookAround succeeds and FollowAndAttackTarget runs, giving Running; on tick 2
        // only Tick2 is called, and its Success makes both flags true.
        if (!comp0_1)
        {
            BehaveResult result0_1 = Tick2(agent, sender, data);
            if (result0_1 == BehaveResult.Success) { comp0_1 = true; }
            else if (result0_1 == BehaveResult.Failure) { isFailed = true; }
        }

        // Failure is checked before success. If one child fails on the same tick the other
        // succeeds, the Parallel still reports Failure.
        if (isFailed)
        {
            Reset0(agent, sender, data);
            return BehaveResult.Failure;
        }

        // Success needs both children done, possibly on different ticks. The reset clears the comp
        // flags for the next run.
        if (comp0_0 && comp0_1)
        {
            Reset0(agent, sender, data);
            return BehaveResult.Success;
        }

        return BehaveResult.Running;
    }

    /// <summary>
    /// Clears completion and resets both children. It acts only once per run, because rst0 is set
    /// by Tick0 and cleared here.
    /// </summary>
    void Reset0(IAgent agent, Tree sender, object data)
    {
        if (!rst0) return;

        comp0_0 = false;
        comp0_1 = false;
        Reset1(agent, sender, data);
        Reset2(agent, sender, data);

        rst0 = false;
    }

    /// <summary>
    /// Remembers, across ticks, which parallel children already succeeded in the current run.
    /// </summary>
    bool comp0_0;
    bool comp0_1;

    // ACTION - CheckHPAndLookAround
    BehaveResult Tick1(IAgent agent, Tree sender, object data)
    {
        // Marks node 1 as ticked so Reset1 will call ResetAgent for it.
        rst1 = true;

        // Dispatch goes through the sender's TickAgent, so the sender's registered forwards handle
        // the action. The string and float arguments are always empty and zero here.
        BehaveResult result = sender.TickAgent(agent, (int)BLBehaveMonsterBrain.ActionType.CheckHPAndLookAround, init1, sender, string.Empty, 0f, data);
        sender.LastTickedAction = (int)BLBehaveMonsterBrain.ActionType.CheckHPAndLookAround;

        // A finished result makes the next tick start a new run with init = true. Reset1 also sets
        // this flag.
        init1 = result != BehaveResult.Running;

        if (result == BehaveResult.Success)
        {
            // The action's reset runs right after it finishes. Reset0 later finds rst1 false and
            // skips a second ResetAgent.
            Reset1(agent, sender, data);
            return BehaveResult.Success;
        }

        if (result == BehaveResult.Failure)
        {
            Reset1(agent, sender, data);
            return BehaveResult.Failure;
        }

        return BehaveResult.Running;
    }

    /// <summary>
    /// Does nothing unless node 1 ticked since its last reset, so an action that never started does
    /// not get ResetAgent.
    /// </summary>
    void Reset1(IAgent agent, Tree sender, object data)
    {
        if (!rst1) return;

        init1 = true;
        sender.ResetAgent(agent, (int)BLBehaveMonsterBrain.ActionType.CheckHPAndLookAround, sender, string.Empty, 0f, data);

        rst1 = false;
    }

    // DECORATOR
    BehaveResult Tick2(IAgent agent, Tree sender, object data)
    {
        rst2 = true;

        switch (Tick3(agent, sender, data))
        {
            case BehaveResult.Success:
                Reset2(agent, sender, data);
                return BehaveResult.Success;
            case BehaveResult.Failure:
                Reset2(agent, sender, data);
                return BehaveResult.Failure;
        }
        return BehaveResult.Running;

    }

    /// <summary>
    /// Passes the reset to node 3 only if the decorator ticked since its last reset.
    /// </summary>
    void Reset2(IAgent agent, Tree sender, object data)
    {
        if (!rst2) return;

        Reset3(agent, sender, data);

        rst2 = false;
    }

    // ACTION - FollowAndAttackTarget
    BehaveResult Tick3(IAgent agent, Tree sender, object data)
    {
        // Marks node 3 as ticked so Reset3 will call ResetAgent for it.
        rst3 = true;

        // Like Tick1, this dispatches through the sender, with empty string and zero float
        // parameters.
        BehaveResult result = sender.TickAgent(agent, (int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget, init3, sender, string.Empty, 0f, data);
        sender.LastTickedAction = (int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget;

        // While the action is Running, later ticks pass init = false, so its init delegate does
        // not repeat.
        init3 = result != BehaveResult.Running;

        if (result == BehaveResult.Success)
        {
            Reset3(agent, sender, data);
            return BehaveResult.Success;
        }

        if (result == BehaveResult.Failure)
        {
            Reset3(agent, sender, data);
            return BehaveResult.Failure;
        }

        return BehaveResult.Running;
    }

    /// <summary>
    /// Calls ResetAgent for FollowAndAttackTarget only if node 3 ticked since its last reset. It
    /// also rearms init3 for the next run.
    /// </summary>
    void Reset3(IAgent agent, Tree sender, object data)
    {
        if (!rst3) return;

        init3 = true;
        sender.ResetAgent(agent, (int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget, sender, string.Empty, 0f, data);

        rst3 = false;
    }

    /// <summary>
    /// Each flag is set when its node ticks and cleared by its Reset. This makes repeated or nested
    /// resets call ResetAgent at most once per run.
    /// </summary>
    bool rst0;
    bool rst1;
    bool rst2;
    bool rst3;
}
