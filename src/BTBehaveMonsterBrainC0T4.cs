/*
 * Runs a small behaviour tree whose root is a parallel node over two branches: the LookAround
 * action, and a pass-through node that wraps the AttackTarget action. Each Tick walks down from
 * Tick0 to the action nodes, and those call TickAgent on the sending tree. TickAgent routes the
 * action ID to a handler delegate registered through the Set*Forward overloads or found by
 * ReflectForwards, and falls back to IAgent.Tick when no tick handler is set. The completion, init
 * and rst flags are fields kept between ticks, so a Running action resumes without its init step
 * on the next Tick. The Reset chain clears that state and calls ResetAgent for each action ticked
 * since its last reset.
 */
using System;
using Behave.Runtime;

/// <summary>
/// Tree for the two actions LookAround and AttackTarget. Name and ToString both return a fixed
/// string, and the debug and asset members return false or null.
/// </summary>
public class BTBehaveMonsterBrainC0T4 : Tree
{
    /// <summary>
    /// Binds the tree to agent. When reflectAgent is true, it also scans the agent object for
    /// public handler methods and properties, so those actions run through them instead of the
    /// IAgent.Tick and IAgent.Reset fallback.
    /// </summary>
    internal BTBehaveMonsterBrainC0T4(IAgent agent, bool reflectAgent)
    {
        Core.Init();
        base.Init(agent);

        if (reflectAgent) ReflectForwards(agent);
    }

    /// <summary>
    /// Same as the two-argument constructor, with reflection of the agent's handlers switched on.
    /// </summary>
    internal BTBehaveMonsterBrainC0T4(IAgent agent)
        : this(agent, true)
    {
    }

    /// <summary>
    /// Calls only Core.Init and skips both base.Init and ReflectForwards, so any handlers must be
    /// added later through the Set*Forward overloads or ReflectForwards.
    /// </summary>
    internal BTBehaveMonsterBrainC0T4()
    {
        Core.Init();
    }

    /// <summary>
    /// Set from Resources.Time at the start of every Tick, before any node runs.
    /// </summary>
    float lastTickTime;
    /// <summary>
    /// Holds whichever of the action or decorator ID was written most recently through
    /// LastTickedAction or LastTickedDecorator.
    /// </summary>
    int lastTicked;
    /// <summary>
    /// Copied from the sender's ActiveContext on each Tick and set back to Unknown by Reset.
    /// </summary>
    BLBehaveMonsterBrain.ContextType activeContext;
    /// <summary>
    /// Init flag of the most recent TickAgent call. It is not cleared when the call returns.
    /// </summary>
    bool m_Init;
    int activeComponent = -1;
    /// <summary>
    /// Holds the action ID only while TickAgent or ResetAgent is dispatching it. Every exit path of
    /// both methods sets it back to -1.
    /// </summary>
    int activeID = -1;
    BLBehaveMonsterBrain.ActionType lastTickedAction = BLBehaveMonsterBrain.ActionType.Unknown;
    BLBehaveMonsterBrain.DecoratorType lastTickedDecorator = BLBehaveMonsterBrain.DecoratorType.Unknown;
    /// <summary>
    /// True means the next tick of that action is a fresh start and passes init to TickAgent. It
    /// stays false while the action keeps returning Running.
    /// </summary>
    bool init1 = true;
    bool init3 = true;

    public override int ActiveContext { get { return (int)activeContext; } }
    public override float Frequency { get { return 1f; } }
    public override int ActiveID { get { return activeID; } }
    public override int LastTicked { get { return lastTicked; } }

    public override int LastTickedAction
    {
        get { return (int)lastTickedAction; }
        // Writing the action also overwrites lastTicked, so LastTicked then reports this action ID
        // instead of an earlier decorator.
        set { lastTickedAction = (BLBehaveMonsterBrain.ActionType)value; lastTicked = (int)lastTickedAction; }
    }

    public override int LastTickedDecorator
    {
        get { return (int)lastTickedDecorator; }
        // Same pairing as LastTickedAction, so LastTicked reports this decorator ID.
        set { lastTickedDecorator = (BLBehaveMonsterBrain.DecoratorType)value; lastTicked = (int)lastTickedDecorator; }
    }

    public override float LastTickTime { get { return lastTickTime; } }
    public override string Name { get { return "SkeletonWorld.AroundAndAttack"; } }
    public override string ToString() { return Name; }
    public override int ActiveComponent { get { return activeComponent; } }
    public override bool TickInit { get { return m_Init; } }
    public override int DataSize { get { return 53; } }
    public override bool DebugAvailable { get { return false; } }
    public override object AssetData { get { return null; } }
    public override object ActiveAssetComponent { get { return null; } }
    public override object ActiveReferenceTree { get { return null; } }

    /// <summary>
    /// Entry point for one pass over the whole tree. It records the context and time, runs the
    /// parallel root and returns its result.
    /// </summary>
    public override BehaveResult Tick(IAgent agent, Tree sender, object data)
    {
        activeContext = (BLBehaveMonsterBrain.ContextType)sender.ActiveContext;
        lastTickTime = Resources.Time;

        BehaveResult result = Tick0(agent, sender, data);

        // The full reset runs only when the tree finished and was ticked as itself. When another
        // tree passes itself as sender, this method leaves the reset to the caller.
        if (result != BehaveResult.Running && sender == this) Reset(agent, sender, data);
        return result;
    }

    /// <summary>
    /// Clears the tick-tracking fields and then runs the node reset chain. Because each node's rst
    /// flag guards its reset, nodes not ticked since their last reset are skipped.
    /// </summary>
    public override void Reset(IAgent agent, Tree sender, object data)
    {
        lastTickedAction = BLBehaveMonsterBrain.ActionType.Unknown;
        lastTickedDecorator = BLBehaveMonsterBrain.DecoratorType.Unknown;
        activeContext = BLBehaveMonsterBrain.ContextType.Unknown;

        Reset0(agent, sender, data);
    }

    /// <summary>
    /// Runs one step of action id. If init is true, it first calls the init handler, preferring the
    /// full-signature slot over the short one. It then calls the first tick handler that is set:
    /// full, then short, then property. IDs without a handler, including unknown IDs, go to
    /// agent.Tick.
    /// </summary>
    public override BehaveResult TickAgent(IAgent agent, int id, bool init, Tree sender, string stringParameter, float floatParameter, object data)
    {
        activeID = id;
        m_Init = init;

        BehaveResult result;

        switch (id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.LookAround:
                {
                    // Init handlers run only on a fresh start. Their Running or Success result is
                    // ignored, and only Failure is acted on.
                    if (init)
                    {
                        // An init Failure ends the step before any tick handler runs.
                        if (AIFLookAround != null) { if (AIFLookAround(sender, stringParameter, floatParameter, agent, data) == BehaveResult.Failure) { activeID = -1; return BehaveResult.Failure; } }
                        else if (AIFSLookAround != null) { if (AIFSLookAround(sender) == BehaveResult.Failure) { activeID = -1; return BehaveResult.Failure; } }
                    }

                    // Property handlers take no arguments, so the sender, the parameters and data
                    // reach only the full and short forms.
                    if (ATFLookAround != null) { result = ATFLookAround(sender, stringParameter, floatParameter, agent, data); activeID = -1; return result; }
                    else if (ATFSLookAround != null) { result = ATFSLookAround(sender); activeID = -1; return result; }
                    else if (ATFPLookAround != null) { result = ATFPLookAround(); activeID = -1; return result; }
                    // Reached when no tick handler is registered. The init handler may already
                    // have run, and agent.Tick then performs the tick itself.
                    break;
                }
            case (int)BLBehaveMonsterBrain.ActionType.AttackTarget:
                {
                    if (init)
                    {
                        if (AIFAttackTarget != null) { if (AIFAttackTarget(sender, stringParameter, floatParameter, agent, data) == BehaveResult.Failure) { activeID = -1; return BehaveResult.Failure; } }
                        else if (AIFSAttackTarget != null) { if (AIFSAttackTarget(sender) == BehaveResult.Failure) { activeID = -1; return BehaveResult.Failure; } }
                    }

                    if (ATFAttackTarget != null) { result = ATFAttackTarget(sender, stringParameter, floatParameter, agent, data); activeID = -1; return result; }
                    else if (ATFSAttackTarget != null) { result = ATFSAttackTarget(sender); activeID = -1; return result; }
                    else if (ATFPAttackTarget != null) { result = ATFPAttackTarget(); activeID = -1; return result; }
                    break;
                }
        }

        // Fallback for actions without a tick handler and for IDs outside the switch. The agent
        // receives the sender and the init flag.
        result = agent.Tick(sender, init);

        activeID = -1;
        return result;
    }

    /// <summary>
    /// Resets action id through the first reset handler that is set: full, then short, then
    /// property. With none set, or for an unknown ID, it calls agent.Reset.
    /// </summary>
    public override void ResetAgent(IAgent agent, int id, Tree sender, string stringParameter, float floatParameter, object data)
    {
        activeID = id;

        switch (id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.LookAround:
                {
                    if (ARFLookAround != null) { ARFLookAround(sender, stringParameter, floatParameter, agent, data); activeID = -1; return; }
                    else if (ARFSLookAround != null) { ARFSLookAround(sender); activeID = -1; return; }
                    else if (ARFPLookAround != null) { ARFPLookAround(BehaveResult.Success); activeID = -1; return; }
                    break;
                }
            case (int)BLBehaveMonsterBrain.ActionType.AttackTarget:
                {
                    if (ARFAttackTarget != null) { ARFAttackTarget(sender, stringParameter, floatParameter, agent, data); activeID = -1; return; }
                    else if (ARFSAttackTarget != null) { ARFSAttackTarget(sender); activeID = -1; return; }
                    else if (ARFPAttackTarget != null) { ARFPAttackTarget(BehaveResult.Success); activeID = -1; return; }
                    break;
                }
        }

        // Fallback for actions without a reset handler and for any ID outside the switch.
        agent.Reset(sender);
        activeID = -1;
    }

    /// <summary>
    /// Registers the full-signature init handler. A non-null handler clears the short slot, so
    /// TickAgent never sees two init handlers for one action.
    /// </summary>
    public override void SetInitForward(int id, TickForward init)
    {
        switch (id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.LookAround:
                AIFLookAround = init;
                // Passing null empties only this slot and leaves any short handler in place.
                if (init != null) AIFSLookAround = null;
                break;
            case (int)BLBehaveMonsterBrain.ActionType.AttackTarget:
                AIFAttackTarget = init;
                if (init != null) AIFSAttackTarget = null;
                break;
            // IDs other than the two actions are not stored. The logged message says whether the
            // ID is an action or a decorator.
            default:
                Resources.LogError("Unable to register init forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Registers the full-signature tick handler. A non-null value clears the short and property
    /// slots of the same action, so at most one tick handler stays set.
    /// </summary>
    public override void SetTickForward(int id, TickForward tick)
    {
        switch (id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.LookAround:
                ATFLookAround = tick;
                if (tick != null) ATFSLookAround = null;
                if (tick != null) ATFPLookAround = null;
                break;
            case (int)BLBehaveMonsterBrain.ActionType.AttackTarget:
                ATFAttackTarget = tick;
                if (tick != null) ATFSAttackTarget = null;
                if (tick != null) ATFPAttackTarget = null;
                break;
            default:
                Resources.LogError("Unable to register tick forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Registers the full-signature reset handler and, when it is non-null, clears the short and
    /// property reset slots of that action.
    /// </summary>
    public override void SetResetForward(int id, ResetForward reset)
    {
        switch (id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.LookAround:
                ARFLookAround = reset;
                if (reset != null) ARFSLookAround = null;
                if (reset != null) ARFPLookAround = null;
                break;
            case (int)BLBehaveMonsterBrain.ActionType.AttackTarget:
                ARFAttackTarget = reset;
                if (reset != null) ARFSAttackTarget = null;
                if (reset != null) ARFPAttackTarget = null;
                break;
            default:
                Resources.LogError("Unable to register reset forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Short-form init registration. It takes only the sender tree, and a non-null value clears the
    /// full-signature init slot.
    /// </summary>
    public override void SetInitForward(int id, TickForwardShort init)
    {
        switch (id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.LookAround:
                AIFSLookAround = init;
                if (init != null) AIFLookAround = null;
                break;
            case (int)BLBehaveMonsterBrain.ActionType.AttackTarget:
                AIFSAttackTarget = init;
                if (init != null) AIFAttackTarget = null;
                break;
            default:
                Resources.LogError("Unable to register init forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Short-form tick registration. A non-null value clears the full and property tick slots.
    /// </summary>
    public override void SetTickForward(int id, TickForwardShort tick)
    {
        switch (id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.LookAround:
                ATFSLookAround = tick;
                if (tick != null) ATFLookAround = null;
                if (tick != null) ATFPLookAround = null;
                break;
            case (int)BLBehaveMonsterBrain.ActionType.AttackTarget:
                ATFSAttackTarget = tick;
                if (tick != null) ATFAttackTarget = null;
                if (tick != null) ATFPAttackTarget = null;
                break;
            default:
                Resources.LogError("Unable to register tick forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Short-form reset registration. A non-null value clears the full and property reset slots.
    /// </summary>
    public override void SetResetForward(int id, ResetForwardShort reset)
    {
        switch (id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.LookAround:
                ARFSLookAround = reset;
                if (reset != null) ARFLookAround = null;
                if (reset != null) ARFPLookAround = null;
                break;
            case (int)BLBehaveMonsterBrain.ActionType.AttackTarget:
                ARFSAttackTarget = reset;
                if (reset != null) ARFAttackTarget = null;
                if (reset != null) ARFPAttackTarget = null;
                break;
            default:
                Resources.LogError("Unable to register reset forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Property-form tick registration for a parameterless getter. A non-null value clears the full
    /// and short tick slots.
    /// </summary>
    public override void SetTickForward(int id, TickForwardProperty tick)
    {
        switch (id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.LookAround:
                ATFPLookAround = tick;
                if (tick != null) ATFLookAround = null;
                if (tick != null) ATFSLookAround = null;
                break;
            case (int)BLBehaveMonsterBrain.ActionType.AttackTarget:
                ATFPAttackTarget = tick;
                if (tick != null) ATFAttackTarget = null;
                if (tick != null) ATFSAttackTarget = null;
                break;
            default:
                Resources.LogError("Unable to register tick forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Property-form reset registration for a setter. A non-null value clears the full and short
    /// reset slots.
    /// </summary>
    public override void SetResetForward(int id, ResetForwardProperty reset)
    {
        switch (id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.LookAround:
                ARFPLookAround = reset;
                if (reset != null) ARFLookAround = null;
                if (reset != null) ARFSLookAround = null;
                break;
            case (int)BLBehaveMonsterBrain.ActionType.AttackTarget:
                ARFPAttackTarget = reset;
                if (reset != null) ARFAttackTarget = null;
                if (reset != null) ARFSAttackTarget = null;
                break;
            default:
                Resources.LogError("Unable to register reset forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Finds public instance handlers on target by name: Init, Tick and Reset followed by the
    /// action name and "Action". For each action it tries the five-parameter signature first, then
    /// the single-Tree signature, then a BehaveResult property. It builds delegates bound to target
    /// and registers them through the Set*Forward overloads, so each registration clears the other
    /// variants.
    /// </summary>
    public override void ReflectForwards(object target)
    {
        // A null target leaves every slot unchanged.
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

        // Full signature: sender tree, string parameter, float parameter, agent and data, matching
        // the arguments TickAgent passes.
        M = targetType.GetMethod("InitLookAroundAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree), typeof(string), typeof(float), typeof(IAgent), typeof(object) }, null);
        // A method with the right name and parameters but the wrong return type is treated as not
        // found, so the next form can still be tried.
        if (M != null) { if (M.ReturnType != typeof(BehaveResult)) M = null; }

        InitM = M;

        M = targetType.GetMethod("TickLookAroundAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree), typeof(string), typeof(float), typeof(IAgent), typeof(object) }, null);
        if (M != null) { if (M.ReturnType != typeof(BehaveResult)) M = null; }

        TickM = M;

        M = targetType.GetMethod("ResetLookAroundAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree), typeof(string), typeof(float), typeof(IAgent), typeof(object) }, null);
        if (M != null) { if (M.ReturnType != typeof(void)) M = null; }

        ResetM = M;

        // The short form is tried only when no full-signature method was found. The short flag
        // then selects TickForwardShort when the delegate is created.
        if (InitM == null)
        {
            M = targetType.GetMethod("InitLookAroundAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree) }, null);
            if (M != null) { if (M.ReturnType != typeof(BehaveResult)) M = null; }

            InitM = M;

            isInitShort = InitM != null;
        }

        if (TickM == null)
        {
            M = targetType.GetMethod("TickLookAroundAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree) }, null);
            if (M != null) { if (M.ReturnType != typeof(BehaveResult)) M = null; }

            TickM = M;

            isTickShort = TickM != null;
        }

        if (ResetM == null)
        {
            M = targetType.GetMethod("ResetLookAroundAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree) }, null);
            if (M != null) { if (M.ReturnType != typeof(void)) M = null; }

            ResetM = M;

            isResetShort = ResetM != null;
        }

        // Looks up a non-indexed BehaveResult property named after the action. It is used only for
        // the tick or reset handlers still missing after the method lookups.
        P = targetType.GetProperty("LookAroundAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, typeof(BehaveResult), new System.Type[0], null);

        if (P != null)
        {
            // GetGetMethod returns null for a missing or non-public getter. TickM then stays null
            // and no tick handler is registered, even though the property flag is set.
            if (TickM == null) { TickM = P.GetGetMethod(); isTickProperty = true; }
            // The setter becomes the reset handler, and ResetAgent later writes Success into it.
            if (ResetM == null) { ResetM = P.GetSetMethod(); isResetProperty = true; }
        }

        if (InitM != null)
        {
            // CreateDelegate binds the method to target, so each call runs on that object. The
            // delegate type must match the signature chosen above.
            if (isInitShort) SetInitForward((int)BLBehaveMonsterBrain.ActionType.LookAround, (TickForwardShort)System.Delegate.CreateDelegate(typeof(TickForwardShort), target, InitM));
            else SetInitForward((int)BLBehaveMonsterBrain.ActionType.LookAround, (TickForward)System.Delegate.CreateDelegate(typeof(TickForward), target, InitM));
        }

        if (TickM != null)
        {
            // The property check comes first because a property getter was chosen only when both
            // method lookups failed.
            if (isTickProperty) SetTickForward((int)BLBehaveMonsterBrain.ActionType.LookAround, (TickForwardProperty)System.Delegate.CreateDelegate(typeof(TickForwardProperty), target, TickM));
            else if (isTickShort) SetTickForward((int)BLBehaveMonsterBrain.ActionType.LookAround, (TickForwardShort)System.Delegate.CreateDelegate(typeof(TickForwardShort), target, TickM));
            else SetTickForward((int)BLBehaveMonsterBrain.ActionType.LookAround, (TickForward)System.Delegate.CreateDelegate(typeof(TickForward), target, TickM));
        }

        if (ResetM != null)
        {
            if (isResetProperty) SetResetForward((int)BLBehaveMonsterBrain.ActionType.LookAround, (ResetForwardProperty)System.Delegate.CreateDelegate(typeof(ResetForwardProperty), target, ResetM));
            else if (isResetShort) SetResetForward((int)BLBehaveMonsterBrain.ActionType.LookAround, (ResetForwardShort)System.Delegate.CreateDelegate(typeof(ResetForwardShort), target, ResetM));
            else SetResetForward((int)BLBehaveMonsterBrain.ActionType.LookAround, (ResetForward)System.Delegate.CreateDelegate(typeof(ResetForward), target, ResetM));
        }

        // Clears the flags so that results from LookAround cannot select the wrong delegate type
        // for AttackTarget.
        isInitShort = false;
        isTickShort = false;
        isResetShort = false;
        isTickProperty = false;
        isResetProperty = false;

        // Same three-stage lookup as for LookAround, now for the AttackTarget handlers.
        M = targetType.GetMethod("InitAttackTargetAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree), typeof(string), typeof(float), typeof(IAgent), typeof(object) }, null);
        if (M != null) { if (M.ReturnType != typeof(BehaveResult)) M = null; }

        InitM = M;

        M = targetType.GetMethod("TickAttackTargetAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree), typeof(string), typeof(float), typeof(IAgent), typeof(object) }, null);
        if (M != null) { if (M.ReturnType != typeof(BehaveResult)) M = null; }

        TickM = M;

        M = targetType.GetMethod("ResetAttackTargetAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree), typeof(string), typeof(float), typeof(IAgent), typeof(object) }, null);
        if (M != null) { if (M.ReturnType != typeof(void)) M = null; }

        ResetM = M;

        if (InitM == null)
        {
            M = targetType.GetMethod("InitAttackTargetAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree) }, null);
            if (M != null) { if (M.ReturnType != typeof(BehaveResult)) M = null; }

            InitM = M;

            isInitShort = InitM != null;
        }

        if (TickM == null)
        {
            M = targetType.GetMethod("TickAttackTargetAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree) }, null);
            if (M != null) { if (M.ReturnType != typeof(BehaveResult)) M = null; }

            TickM = M;

            isTickShort = TickM != null;
        }

        if (ResetM == null)
        {
            M = targetType.GetMethod("ResetAttackTargetAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree) }, null);
            if (M != null) { if (M.ReturnType != typeof(void)) M = null; }

            ResetM = M;

            isResetShort = ResetM != null;
        }

        // The property fallback for AttackTarget, used only for tick or reset handlers still
        // missing.
        P = targetType.GetProperty("AttackTargetAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, typeof(BehaveResult), new System.Type[0], null);

        if (P != null)
        {
            if (TickM == null) { TickM = P.GetGetMethod(); isTickProperty = true; }
            if (ResetM == null) { ResetM = P.GetSetMethod(); isResetProperty = true; }
        }

        // Registers AttackTarget's init handler in the short or full form, depending on which
        // lookup found it.
        if (InitM != null)
        {
            if (isInitShort) SetInitForward((int)BLBehaveMonsterBrain.ActionType.AttackTarget, (TickForwardShort)System.Delegate.CreateDelegate(typeof(TickForwardShort), target, InitM));
            else SetInitForward((int)BLBehaveMonsterBrain.ActionType.AttackTarget, (TickForward)System.Delegate.CreateDelegate(typeof(TickForward), target, InitM));
        }

        if (TickM != null)
        {
            if (isTickProperty) SetTickForward((int)BLBehaveMonsterBrain.ActionType.AttackTarget, (TickForwardProperty)System.Delegate.CreateDelegate(typeof(TickForwardProperty), target, TickM));
            else if (isTickShort) SetTickForward((int)BLBehaveMonsterBrain.ActionType.AttackTarget, (TickForwardShort)System.Delegate.CreateDelegate(typeof(TickForwardShort), target, TickM));
            else SetTickForward((int)BLBehaveMonsterBrain.ActionType.AttackTarget, (TickForward)System.Delegate.CreateDelegate(typeof(TickForward), target, TickM));
        }

        if (ResetM != null)
        {
            if (isResetProperty) SetResetForward((int)BLBehaveMonsterBrain.ActionType.AttackTarget, (ResetForwardProperty)System.Delegate.CreateDelegate(typeof(ResetForwardProperty), target, ResetM));
            else if (isResetShort) SetResetForward((int)BLBehaveMonsterBrain.ActionType.AttackTarget, (ResetForwardShort)System.Delegate.CreateDelegate(typeof(ResetForwardShort), target, ResetM));
            else SetResetForward((int)BLBehaveMonsterBrain.ActionType.AttackTarget, (ResetForward)System.Delegate.CreateDelegate(typeof(ResetForward), target, ResetM));
        }
    }

    /// <summary>
    /// Empties all sixteen handler slots, so both actions fall back to agent.Tick and agent.Reset.
    /// </summary>
    public override void ResetForwards()
    {
        AIFLookAround = null;
        AIFSLookAround = null;
        ATFLookAround = null;
        ATFSLookAround = null;
        ATFPLookAround = null;
        ARFLookAround = null;
        ARFSLookAround = null;
        ARFPLookAround = null;
        AIFAttackTarget = null;
        AIFSAttackTarget = null;
        ATFAttackTarget = null;
        ATFSAttackTarget = null;
        ATFPAttackTarget = null;
        ARFAttackTarget = null;
        ARFSAttackTarget = null;
        ARFPAttackTarget = null;
    }

    /// <summary>
    /// Handler slots for each action: two init slots, three tick slots and three reset slots.
    /// TickAgent and ResetAgent check them in declaration order within each group.
    /// </summary>
    TickForward AIFLookAround;
    TickForwardShort AIFSLookAround;
    TickForward ATFLookAround;
    TickForwardShort ATFSLookAround;
    TickForwardProperty ATFPLookAround;
    ResetForward ARFLookAround;
    ResetForwardShort ARFSLookAround;
    ResetForwardProperty ARFPLookAround;
    TickForward AIFAttackTarget;
    TickForwardShort AIFSAttackTarget;
    TickForward ATFAttackTarget;
    TickForwardShort ATFSAttackTarget;
    TickForwardProperty ATFPAttackTarget;
    ResetForward ARFAttackTarget;
    ResetForwardShort ARFSAttackTarget;
    ResetForwardProperty ARFPAttackTarget;

    // PARALLEL: every unfinished child is ticked; it fails as soon as one fails and succeeds once all have succeeded.
    BehaveResult Tick0(IAgent agent, Tree sender, object data)
    {
        // Marks the root as ticked, so the next Reset0 call actually clears its children.
        rst0 = true;

        bool isFailed = false;

        // A branch that already succeeded is not ticked again until Reset0 clears its completion
        // flag.
        if (!comp0_0)
        {
            BehaveResult result0_0 = Tick1(agent, sender, data);
            if (result0_0 == BehaveResult.Success) { comp0_0 = true; }
            else if (result0_0 == BehaveResult.Failure) { isFailed = true; }
        }

        if (!comp0_1)
        {
            BehaveResult result0_1 = Tick2(agent, sender, data);
            if (result0_1 == BehaveResult.Success) { comp0_1 = true; }
            else if (result0_1 == BehaveResult.Failure) { isFailed = true; }
        }

        // Both branches are ticked before this check. For example, if LookAround fails while
        // AttackTarget is still Running, AttackTarget has still taken its step, and Reset0 then
        // resets it.
        if (isFailed)
        {
            Reset0(agent, sender, data);
            return BehaveResult.Failure;
        }

        // Example: LookAround succeeds on the first pass while AttackTarget returns Running, so
        // Running is returned. On later passes only Tick2 runs, and once it succeeds both flags
        // are set.
        if (comp0_0 && comp0_1)
        {
            Reset0(agent, sender, data);
            return BehaveResult.Success;
        }

        // Running is returned whenever nothing failed and at least one branch is unfinished.
        return BehaveResult.Running;
    }

    /// <summary>
    /// Clears both completion flags and resets both branches, but only if the root was ticked since
    /// its last reset.
    /// </summary>
    void Reset0(IAgent agent, Tree sender, object data)
    {
        if (!rst0) return;

        comp0_0 = false;
        comp0_1 = false;
        Reset1(agent, sender, data);
        Reset2(agent, sender, data);

        // Cleared last, so a second Reset0 call without a tick in between does nothing.
        rst0 = false;
    }

    bool comp0_0;
    bool comp0_1;

    // ACTION - LookAround
    BehaveResult Tick1(IAgent agent, Tree sender, object data)
    {
        rst1 = true;

        // Dispatches through the sender instead of this tree, so the sender's handlers run the
        // action when this tree is ticked on behalf of another tree.
        BehaveResult result = sender.TickAgent(agent, (int)BLBehaveMonsterBrain.ActionType.LookAround, init1, sender, string.Empty, 0f, data);
        sender.LastTickedAction = (int)BLBehaveMonsterBrain.ActionType.LookAround;

        // False only while the action is Running. Success or Failure make the next tick start with
        // init again.
        init1 = result != BehaveResult.Running;

        if (result == BehaveResult.Success)
        {
            // A finished action is reset at once, so its reset handler or agent.Reset runs after
            // every Success or Failure.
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
    /// Restores init1 and asks the sender to reset LookAround. The rst1 guard limits this to one
    /// reset after each run of ticks.
    /// </summary>
    void Reset1(IAgent agent, Tree sender, object data)
    {
        if (!rst1) return;

        init1 = true;
        sender.ResetAgent(agent, (int)BLBehaveMonsterBrain.ActionType.LookAround, sender, string.Empty, 0f, data);

        rst1 = false;
    }

    // PASS-THROUGH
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
    /// Forwards the reset to the AttackTarget node, but only if this node ran since its last reset.
    /// </summary>
    void Reset2(IAgent agent, Tree sender, object data)
    {
        if (!rst2) return;

        Reset3(agent, sender, data);

        rst2 = false;
    }

    // ACTION - AttackTarget
    BehaveResult Tick3(IAgent agent, Tree sender, object data)
    {
        rst3 = true;

        // Same dispatch as Tick1, using the AttackTarget ID and its own init flag.
        BehaveResult result = sender.TickAgent(agent, (int)BLBehaveMonsterBrain.ActionType.AttackTarget, init3, sender, string.Empty, 0f, data);
        sender.LastTickedAction = (int)BLBehaveMonsterBrain.ActionType.AttackTarget;

        // Set the same way as init1, so AttackTarget's init handler runs only on the first tick
        // after a reset or a finished run.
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
    /// Restores init3 and resets AttackTarget through the sender. It runs when the action finishes
    /// and during a parent reset.
    /// </summary>
    void Reset3(IAgent agent, Tree sender, object data)
    {
        if (!rst3) return;

        init3 = true;
        sender.ResetAgent(agent, (int)BLBehaveMonsterBrain.ActionType.AttackTarget, sender, string.Empty, 0f, data);

        rst3 = false;
    }

    /// <summary>
    /// One flag per node, set when that node is ticked and cleared by its reset. This keeps
    /// repeated resets from calling ResetAgent more than once.
    /// </summary>
    bool rst0;
    bool rst1;
    bool rst2;
    bool rst3;
}
