/*
 * Runs a behaviour tree with a single action node, FollowAndAttackTarget, and routes its init,
 * tick and reset calls either to delegates registered for that action or back to the agent itself.
 * Tick passes control to Tick0, which calls sender.TickAgent with the init0 flag; TickAgent then
 * picks a registered forward or falls back to agent.Tick. Forwards are stored per kind (full
 * signature, short signature taking only the tree, or property-based) and are set through the
 * Set*Forward overloads, either directly or by ReflectForwards scanning the agent's public
 * members. The init0 and rst0 fields carry state between ticks, so a Running result keeps the
 * action going without re-init, and ResetAgent is reached only after the action has been ticked
 * since the last reset.
 */
using System;
using Behave.Runtime;

public class BTBehaveMonsterBrainC0T2 : Tree
{
    /// <summary>
    /// Runs Core.Init, then base.Init with the agent, and only after both binds the agent's
    /// matching public methods or property as forwards when reflectAgent is true.
    /// </summary>
    internal BTBehaveMonsterBrainC0T2(IAgent agent, bool reflectAgent)
    {
        Core.Init();
        base.Init(agent);

        if (reflectAgent) ReflectForwards(agent);
    }

    /// <summary>
    /// Same as the two-argument constructor with reflection turned on.
    /// </summary>
    internal BTBehaveMonsterBrainC0T2(IAgent agent)
        : this(agent, true)
    {
    }

    /// <summary>
    /// Calls neither base.Init nor ReflectForwards, so every forward stays null until a Set*Forward
    /// overload or ReflectForwards is called, and TickAgent falls back to the agent.
    /// </summary>
    internal BTBehaveMonsterBrainC0T2()
    {
        Core.Init();
    }

    float lastTickTime;
    /// <summary>
    /// Holds the int value of whichever of LastTickedAction or LastTickedDecorator was set most
    /// recently.
    /// </summary>
    int lastTicked;
    BLBehaveMonsterBrain.ContextType activeContext;
    bool m_Init;
    int activeComponent = -1;
    /// <summary>
    /// Holds the action id only while TickAgent or ResetAgent is dispatching; it is -1 at all other
    /// times.
    /// </summary>
    int activeID = -1;
    BLBehaveMonsterBrain.ActionType lastTickedAction = BLBehaveMonsterBrain.ActionType.Unknown;
    BLBehaveMonsterBrain.DecoratorType lastTickedDecorator = BLBehaveMonsterBrain.DecoratorType.Unknown;
    /// <summary>
    /// True when the next tick of the action must pass init=true; it starts true so the very first
    /// tick initialises.
    /// </summary>
    bool init0 = true;

    public override int ActiveContext { get { return (int)activeContext; } }
    public override float Frequency { get { return 1f; } }
    public override int ActiveID { get { return activeID; } }
    public override int LastTicked { get { return lastTicked; } }

    public override int LastTickedAction
    {
        get { return (int)lastTickedAction; }
        // Also writes lastTicked, so LastTicked reports the latest action or decorator, whichever
        // setter ran last.
        set { lastTickedAction = (BLBehaveMonsterBrain.ActionType)value; lastTicked = (int)lastTickedAction; }
    }

    public override int LastTickedDecorator
    {
        get { return (int)lastTickedDecorator; }
        set { lastTickedDecorator = (BLBehaveMonsterBrain.DecoratorType)value; lastTicked = (int)lastTickedDecorator; }
    }

    public override float LastTickTime { get { return lastTickTime; } }
    public override string Name { get { return "SkeletonWorld.FollowAttackNormal"; } }
    public override string ToString() { return Name; }
    public override int ActiveComponent { get { return activeComponent; } }
    public override bool TickInit { get { return m_Init; } }
    public override int DataSize { get { return 27; } }
    public override bool DebugAvailable { get { return false; } }
    public override object AssetData { get { return null; } }
    public override object ActiveAssetComponent { get { return null; } }
    public override object ActiveReferenceTree { get { return null; } }

    /// <summary>
    /// Copies the context from the sender, which may be another tree, and stamps the tick time
    /// before running the single action.
    /// </summary>
    public override BehaveResult Tick(IAgent agent, Tree sender, object data)
    {
        activeContext = (BLBehaveMonsterBrain.ContextType)sender.ActiveContext;
        lastTickTime = Resources.Time;

        BehaveResult result = Tick0(agent, sender, data);

        // Resets itself only when it is its own sender and the action has finished. On Success,
        // Tick0 has already run Reset0 and cleared rst0, so the Reset0 reached here returns early
        // and the agent is not reset twice; only the last-ticked fields and the context are
        // cleared.
        if (result != BehaveResult.Running && sender == this) Reset(agent, sender, data);
        return result;
    }

    /// <summary>
    /// Clears the bookkeeping and then calls Reset0, which reaches ResetAgent only if the action
    /// was ticked since its last reset.
    /// </summary>
    public override void Reset(IAgent agent, Tree sender, object data)
    {
        lastTickedAction = BLBehaveMonsterBrain.ActionType.Unknown;
        lastTickedDecorator = BLBehaveMonsterBrain.DecoratorType.Unknown;
        activeContext = BLBehaveMonsterBrain.ContextType.Unknown;

        Reset0(agent, sender, data);
    }

    /// <summary>
    /// Sets activeID for the duration of the dispatch. Forward priority is full signature, then
    /// short, then property. The init forward runs only when init is true, and only its Failure
    /// result matters: Success or Running go straight on to the tick handler in the same call. Ids
    /// other than FollowAndAttackTarget, and the case with no tick forward, fall through to
    /// agent.Tick.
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
                    if (init)
                    {
                        // An init Failure ends the step before any tick handler runs.
                        if (AIFFollowAndAttackTarget != null) { if (AIFFollowAndAttackTarget(sender, stringParameter, floatParameter, agent, data) == BehaveResult.Failure) { activeID = -1; return BehaveResult.Failure; } }
                        else if (AIFSFollowAndAttackTarget != null) { if (AIFSFollowAndAttackTarget(sender) == BehaveResult.Failure) { activeID = -1; return BehaveResult.Failure; } }
                    }

                    // Each branch clears activeID before returning, so ActiveID reads -1 outside a
                    // dispatch.
                    if (ATFFollowAndAttackTarget != null) { result = ATFFollowAndAttackTarget(sender, stringParameter, floatParameter, agent, data); activeID = -1; return result; }
                    else if (ATFSFollowAndAttackTarget != null) { result = ATFSFollowAndAttackTarget(sender); activeID = -1; return result; }
                    else if (ATFPFollowAndAttackTarget != null) { result = ATFPFollowAndAttackTarget(); activeID = -1; return result; }
                    // Reached when no tick forward is set, even if an init forward just ran; the
                    // agent then receives the same init flag.
                    break;
                }
        }

        // Also the path for every id not handled by the switch.
        result = agent.Tick(sender, init);

        activeID = -1;
        return result;
    }

    /// <summary>
    /// Mirrors TickAgent: the first non-null reset forward in full, short, property order runs,
    /// otherwise agent.Reset is called.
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
        }

        agent.Reset(sender);
        activeID = -1;
    }

    /// <summary>
    /// A non-null init stores this kind and clears the short kind, so the latest registration wins.
    /// Passing null clears only this slot and leaves any short init in place. Any other id logs an
    /// error and stores nothing.
    /// </summary>
    public override void SetInitForward(int id, TickForward init)
    {
        switch (id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget:
                AIFFollowAndAttackTarget = init;
                if (init != null) AIFSFollowAndAttackTarget = null;
                break;
            default:
                Resources.LogError("Unable to register init forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// A non-null tick clears both other tick kinds. For example, after a short forward and then a
    /// full one have been registered, only the full one remains.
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
            default:
                Resources.LogError("Unable to register tick forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Same rule for reset forwards: a non-null value clears the short and property slots.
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
            default:
                Resources.LogError("Unable to register reset forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Short-signature init: a non-null value clears the full-signature init slot.
    /// </summary>
    public override void SetInitForward(int id, TickForwardShort init)
    {
        switch (id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget:
                AIFSFollowAndAttackTarget = init;
                if (init != null) AIFFollowAndAttackTarget = null;
                break;
            default:
                Resources.LogError("Unable to register init forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Short-signature tick: a non-null value clears the full and property slots.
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
            default:
                Resources.LogError("Unable to register tick forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Short-signature reset: a non-null value clears the full and property slots.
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
            default:
                Resources.LogError("Unable to register reset forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Property-based tick: a non-null value clears the full and short slots.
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
            default:
                Resources.LogError("Unable to register tick forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Property-based reset: a non-null value clears the full and short slots.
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
            default:
                Resources.LogError("Unable to register reset forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Looks up public instance members of the target named after the action. The full parameter
    /// list (Tree, string, float, IAgent, object) is tried first, then a single Tree parameter. A
    /// BehaveResult property fills only the tick and reset slots still missing. A member that is
    /// not found registers nothing and leaves any existing forward untouched. A null target makes
    /// the call do nothing.
    /// </summary>
    public override void ReflectForwards(object target)
    {
        if (target == null) return;

        System.Type targetType = target.GetType();

        System.Reflection.MethodInfo M;
        System.Reflection.MethodInfo InitM;
        System.Reflection.MethodInfo TickM;
        System.Reflection.MethodInfo ResetM;
        System.Reflection.PropertyInfo P;

        bool isInitShort;
        bool isTickShort;
        bool isResetShort;
        bool isTickProperty;
        bool isResetProperty;

        isInitShort = false;
        isTickShort = false;
        isResetShort = false;
        isTickProperty = false;
        isResetProperty = false;

        // GetMethod matches the exact parameter types and returns null when no such overload
        // exists.
        M = targetType.GetMethod("InitFollowAndAttackTargetAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree), typeof(string), typeof(float), typeof(IAgent), typeof(object) }, null);
        // A name match with the wrong return type counts as missing, so the short form is tried
        // next; init and tick must return BehaveResult.
        if (M != null) { if (M.ReturnType != typeof(BehaveResult)) M = null; }

        InitM = M;

        M = targetType.GetMethod("TickFollowAndAttackTargetAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree), typeof(string), typeof(float), typeof(IAgent), typeof(object) }, null);
        if (M != null) { if (M.ReturnType != typeof(BehaveResult)) M = null; }

        TickM = M;

        M = targetType.GetMethod("ResetFollowAndAttackTargetAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree), typeof(string), typeof(float), typeof(IAgent), typeof(object) }, null);
        // Reset methods must return void to be accepted.
        if (M != null) { if (M.ReturnType != typeof(void)) M = null; }

        ResetM = M;

        if (InitM == null)
        {
            M = targetType.GetMethod("InitFollowAndAttackTargetAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree) }, null);
            if (M != null) { if (M.ReturnType != typeof(BehaveResult)) M = null; }

            InitM = M;

            // Records which signature matched so the right delegate type is built below.
            isInitShort = InitM != null;
        }

        if (TickM == null)
        {
            M = targetType.GetMethod("TickFollowAndAttackTargetAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree) }, null);
            if (M != null) { if (M.ReturnType != typeof(BehaveResult)) M = null; }

            TickM = M;

            isTickShort = TickM != null;
        }

        if (ResetM == null)
        {
            M = targetType.GetMethod("ResetFollowAndAttackTargetAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree) }, null);
            if (M != null) { if (M.ReturnType != typeof(void)) M = null; }

            ResetM = M;

            isResetShort = ResetM != null;
        }

        // Asks for a public instance property of type BehaveResult with no index parameters.
        P = targetType.GetProperty("FollowAndAttackTargetAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, typeof(BehaveResult), new System.Type[0], null);

        if (P != null)
        {
            // GetGetMethod returns only a public getter; if there is none, TickM stays null and
            // the registration block below is skipped despite the flag.
            if (TickM == null) { TickM = P.GetGetMethod(); isTickProperty = true; }
            // A public setter serves as the reset forward and is later called with Success by
            // ResetAgent.
            if (ResetM == null) { ResetM = P.GetSetMethod(); isResetProperty = true; }
        }

        if (InitM != null)
        {
            // The delegate is bound to the target instance. Registering through SetInitForward
            // also clears the other init kind.
            if (isInitShort) SetInitForward((int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget, (TickForwardShort)System.Delegate.CreateDelegate(typeof(TickForwardShort), target, InitM));
            else SetInitForward((int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget, (TickForward)System.Delegate.CreateDelegate(typeof(TickForward), target, InitM));
        }

        if (TickM != null)
        {
            // Property is checked before short, because the property flag can only be set when no
            // method was found.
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
    }

    /// <summary>
    /// After this, TickAgent and ResetAgent fall back to agent.Tick and agent.Reset for every id.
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
    }

    /// <summary>
    /// Two init slots, three tick slots and three reset slots for the one action. TickAgent and
    /// ResetAgent read them in declaration order within each group.
    /// </summary>
    TickForward AIFFollowAndAttackTarget;
    TickForwardShort AIFSFollowAndAttackTarget;
    TickForward ATFFollowAndAttackTarget;
    TickForwardShort ATFSFollowAndAttackTarget;
    TickForwardProperty ATFPFollowAndAttackTarget;
    ResetForward ARFFollowAndAttackTarget;
    ResetForwardShort ARFSFollowAndAttackTarget;
    ResetForwardProperty ARFPFollowAndAttackTarget;

    // ACTION - FollowAndAttackTarget
    BehaveResult Tick0(IAgent agent, Tree sender, object data)
    {
        // Set before ticking, so any later Reset0 knows the action must be reset through
        // ResetAgent.
        rst0 = true;

        // Dispatches through the sender, so a parent tree's forwards and activeID are the ones
        // used; the string and float parameters are always empty and zero here.
        BehaveResult result = sender.TickAgent(agent, (int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget, init0, sender, string.Empty, 0f, data);
        // When the sender is this tree, the setter also updates lastTicked.
        sender.LastTickedAction = (int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget;

        // Running leaves init0 false, so the next tick continues without re-init; Success or
        // Failure sets it true again.
        init0 = result != BehaveResult.Running;

        // For example, on Success Reset0 sees rst0 true, calls ResetAgent and clears rst0, then
        // Success is returned to Tick.
        if (result == BehaveResult.Success)
        {
            Reset0(agent, sender, data);
            return BehaveResult.Success;
        }

        if (result == BehaveResult.Failure)
        {
            Reset0(agent, sender, data);
            return BehaveResult.Failure;
        }

        return BehaveResult.Running;
    }

    /// <summary>
    /// Guards against a second ResetAgent: it only acts when rst0 is true, meaning the action was
    /// ticked since the last reset. It also sets init0 so the next tick starts fresh.
    /// </summary>
    void Reset0(IAgent agent, Tree sender, object data)
    {
        if (!rst0) return;

        init0 = true;
        sender.ResetAgent(agent, (int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget, sender, string.Empty, 0f, data);

        rst0 = false;
    }

    /// <summary>
    /// Starts false, so a Reset before any tick does not call ResetAgent.
    /// </summary>
    bool rst0;
}
