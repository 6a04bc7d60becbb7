/*
 * Runs one fixed behaviour tree, named SkeletonWorld.FollowAttack, in which the SelectATarget
 * decorator guards the FollowAndAttackTarget action. Tick enters Tick0 for the decorator, which
 * calls Tick1 for the action, and each node step goes through sender.TickAgent and
 * sender.ResetAgent. TickAgent hands a node to a delegate bound for its id, set either through the
 * Set*Forward methods or by ReflectForwards scanning the agent's public methods and properties,
 * and otherwise to IAgent.Tick or IAgent.Reset. The init0/init1 and rst0/rst1 fields carry state
 * between ticks: the first pair decides whether a node's next tick is an init tick, the second
 * whether it needs a reset.
 */
using System;
using Behave.Runtime;

public class BTBehaveMonsterBrainC0T1 : Tree
{
    /// <summary>
    /// Core.Init runs before base.Init binds the agent. With reflectAgent, the agent's matching
    /// public members become forwards; with false, every node goes to agent.Tick and agent.Reset
    /// until Set*Forward is called.
    /// </summary>
    internal BTBehaveMonsterBrainC0T1(IAgent agent, bool reflectAgent)
    {
        Core.Init();
        base.Init(agent);

        if (reflectAgent) ReflectForwards(agent);
    }

    /// <summary>
    /// Always reflects the agent, as if reflectAgent were true.
    /// </summary>
    internal BTBehaveMonsterBrainC0T1(IAgent agent)
        : this(agent, true)
    {
    }

    /// <summary>
    /// Only Core.Init runs here: base.Init is not called and no forwards are bound.
    /// </summary>
    internal BTBehaveMonsterBrainC0T1()
    {
        Core.Init();
    }

    /// <summary>
    /// Stamped from Resources.Time at the start of every Tick call, whether or not the tree
    /// finishes.
    /// </summary>
    float lastTickTime;
    /// <summary>
    /// Raw id of whichever of LastTickedAction or LastTickedDecorator was set most recently; Reset
    /// does not clear it.
    /// </summary>
    int lastTicked;
    BLBehaveMonsterBrain.ContextType activeContext;
    /// <summary>
    /// Init flag of the node now inside TickAgent, exposed as TickInit; it keeps the last value
    /// after the call.
    /// </summary>
    bool m_Init;
    /// <summary>
    /// Nothing in this class changes it, so ActiveComponent always reports -1.
    /// </summary>
    int activeComponent = -1;
    /// <summary>
    /// Id of the node currently inside TickAgent or ResetAgent, read back by agents through
    /// ActiveID; -1 between calls.
    /// </summary>
    int activeID = -1;
    BLBehaveMonsterBrain.ActionType lastTickedAction = BLBehaveMonsterBrain.ActionType.Unknown;
    BLBehaveMonsterBrain.DecoratorType lastTickedDecorator = BLBehaveMonsterBrain.DecoratorType.Unknown;
    /// <summary>
    /// True means the next tick of that node is an init tick; Reset0 and Reset1 set them back to
    /// true.
    /// </summary>
    bool init0 = true;
    bool init1 = true;

    public override int ActiveContext { get { return (int)activeContext; } }
    public override float Frequency { get { return 1f; } }
    public override int ActiveID { get { return activeID; } }
    public override int LastTicked { get { return lastTicked; } }

    public override int LastTickedAction
    {
        get { return (int)lastTickedAction; }
        // Both setters also write lastTicked, so after Tick0 has run Tick1 in one pass, LastTicked
        // holds the FollowAndAttackTarget id, not the decorator's.
        set { lastTickedAction = (BLBehaveMonsterBrain.ActionType)value; lastTicked = (int)lastTickedAction; }
    }

    public override int LastTickedDecorator
    {
        get { return (int)lastTickedDecorator; }
        set { lastTickedDecorator = (BLBehaveMonsterBrain.DecoratorType)value; lastTicked = (int)lastTickedDecorator; }
    }

    public override float LastTickTime { get { return lastTickTime; } }
    public override string Name { get { return "SkeletonWorld.FollowAttack"; } }
    public override string ToString() { return Name; }
    public override int ActiveComponent { get { return activeComponent; } }
    public override bool TickInit { get { return m_Init; } }
    public override int DataSize { get { return 41; } }
    public override bool DebugAvailable { get { return false; } }
    public override object AssetData { get { return null; } }
    public override object ActiveAssetComponent { get { return null; } }
    public override object ActiveReferenceTree { get { return null; } }

    /// <summary>
    /// The tree resets itself after Success or Failure only when sender is this tree; when another
    /// tree passes itself as sender, the reset at the end is skipped.
    /// </summary>
    public override BehaveResult Tick(IAgent agent, Tree sender, object data)
    {
        // For a root tick, sender.ActiveContext reads this tree's own field, so the value only
        // changes when Reset sets it to Unknown.
        activeContext = (BLBehaveMonsterBrain.ContextType)sender.ActiveContext;
        lastTickTime = Resources.Time;

        BehaveResult result = Tick0(agent, sender, data);

        // Whenever Tick0 returns Success or Failure it has already run Reset0, which clears rst0,
        // so this Reset only clears the last-ticked and context fields.
        if (result != BehaveResult.Running && sender == this) Reset(agent, sender, data);
        return result;
    }

    /// <summary>
    /// Clears the tracking fields, then resets the node chain; Reset0 returns at once if no node
    /// has been ticked since the last reset.
    /// </summary>
    public override void Reset(IAgent agent, Tree sender, object data)
    {
        lastTickedAction = BLBehaveMonsterBrain.ActionType.Unknown;
        lastTickedDecorator = BLBehaveMonsterBrain.DecoratorType.Unknown;
        activeContext = BLBehaveMonsterBrain.ContextType.Unknown;

        Reset0(agent, sender, data);
    }

    /// <summary>
    /// Dispatch for one node id. On an init tick an init forward runs first, and only its Failure
    /// matters: it returns Failure without any tick forward, while Running or Success from it is
    /// dropped. The tick forward, full before short before property, then gives the result. With no
    /// tick forward, or an id not handled here, agent.Tick(sender, init) answers. activeID holds id
    /// for the whole call so an agent can read ActiveID, and is -1 again on every return.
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

                    if (ATFFollowAndAttackTarget != null) { result = ATFFollowAndAttackTarget(sender, stringParameter, floatParameter, agent, data); activeID = -1; return result; }
                    else if (ATFSFollowAndAttackTarget != null) { result = ATFSFollowAndAttackTarget(sender); activeID = -1; return result; }
                    else if (ATFPFollowAndAttackTarget != null) { result = ATFPFollowAndAttackTarget(); activeID = -1; return result; }
                    // Reached when no tick forward is bound; an init forward may already have run,
                    // and agent.Tick still gets the same init flag.
                    break;
                }
            case (int)BLBehaveMonsterBrain.DecoratorType.SelectATarget:
                {
                    if (init)
                    {
                        if (DIFSelectATarget != null) { if (DIFSelectATarget(sender, stringParameter, floatParameter, agent, data) == BehaveResult.Failure) { activeID = -1; return BehaveResult.Failure; } }
                        else if (DIFSSelectATarget != null) { if (DIFSSelectATarget(sender) == BehaveResult.Failure) { activeID = -1; return BehaveResult.Failure; } }
                    }

                    if (DTFSelectATarget != null) { result = DTFSelectATarget(sender, stringParameter, floatParameter, agent, data); activeID = -1; return result; }
                    else if (DTFSSelectATarget != null) { result = DTFSSelectATarget(sender); activeID = -1; return result; }
                    else if (DTFPSelectATarget != null) { result = DTFPSelectATarget(); activeID = -1; return result; }
                    break;
                }
        }

        result = agent.Tick(sender, init);

        activeID = -1;
        return result;
    }

    /// <summary>
    /// Reset counterpart of TickAgent: the first bound reset forward in full, short, property order
    /// runs, else agent.Reset(sender); ids not handled here also go to the agent. A property reset
    /// forward always receives Success, whatever result the node ended with.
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
            case (int)BLBehaveMonsterBrain.DecoratorType.SelectATarget:
                {
                    if (DRFSelectATarget != null) { DRFSelectATarget(sender, stringParameter, floatParameter, agent, data); activeID = -1; return; }
                    else if (DRFSSelectATarget != null) { DRFSSelectATarget(sender); activeID = -1; return; }
                    else if (DRFPSelectATarget != null) { DRFPSelectATarget(BehaveResult.Success); activeID = -1; return; }
                    break;
                }
        }

        agent.Reset(sender);
        activeID = -1;
    }

    /// <summary>
    /// Setting a non-null init forward clears the short one for the same id, so TickAgent sees at
    /// most one; passing null empties only this slot. An id not handled here is logged through
    /// Resources.LogError and nothing is stored.
    /// </summary>
    public override void SetInitForward(int id, TickForward init)
    {
        switch (id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget:
                AIFFollowAndAttackTarget = init;
                if (init != null) AIFSFollowAndAttackTarget = null;
                break;
            case (int)BLBehaveMonsterBrain.DecoratorType.SelectATarget:
                DIFSelectATarget = init;
                if (init != null) DIFSSelectATarget = null;
                break;
            default:
                Resources.LogError("Unable to register init forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// A non-null tick forward clears the short and property slots of that id, so these three tick
    /// setters keep at most one tick forward per node.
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
            case (int)BLBehaveMonsterBrain.DecoratorType.SelectATarget:
                DTFSelectATarget = tick;
                if (tick != null) DTFSSelectATarget = null;
                if (tick != null) DTFPSelectATarget = null;
                break;
            default:
                Resources.LogError("Unable to register tick forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Mirrors the tick setters for reset forwards: a non-null value empties the other two reset
    /// slots of the same id.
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
            case (int)BLBehaveMonsterBrain.DecoratorType.SelectATarget:
                DRFSelectATarget = reset;
                if (reset != null) DRFSSelectATarget = null;
                if (reset != null) DRFPSelectATarget = null;
                break;
            default:
                Resources.LogError("Unable to register reset forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Short init variant taking only the sender; a non-null value empties the full init slot.
    /// There is no property variant for init.
    /// </summary>
    public override void SetInitForward(int id, TickForwardShort init)
    {
        switch (id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget:
                AIFSFollowAndAttackTarget = init;
                if (init != null) AIFFollowAndAttackTarget = null;
                break;
            case (int)BLBehaveMonsterBrain.DecoratorType.SelectATarget:
                DIFSSelectATarget = init;
                if (init != null) DIFSelectATarget = null;
                break;
            default:
                Resources.LogError("Unable to register init forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Short tick variant; a non-null value empties the full and property tick slots.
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
            case (int)BLBehaveMonsterBrain.DecoratorType.SelectATarget:
                DTFSSelectATarget = tick;
                if (tick != null) DTFSelectATarget = null;
                if (tick != null) DTFPSelectATarget = null;
                break;
            default:
                Resources.LogError("Unable to register tick forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Short reset variant; a non-null value empties the full and property reset slots.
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
            case (int)BLBehaveMonsterBrain.DecoratorType.SelectATarget:
                DRFSSelectATarget = reset;
                if (reset != null) DRFSelectATarget = null;
                if (reset != null) DRFPSelectATarget = null;
                break;
            default:
                Resources.LogError("Unable to register reset forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Property tick variant, taking no arguments; a non-null value empties the full and short tick
    /// slots.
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
            case (int)BLBehaveMonsterBrain.DecoratorType.SelectATarget:
                DTFPSelectATarget = tick;
                if (tick != null) DTFSelectATarget = null;
                if (tick != null) DTFSSelectATarget = null;
                break;
            default:
                Resources.LogError("Unable to register tick forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Property reset variant, which receives a BehaveResult; a non-null value empties the full and
    /// short reset slots.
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
            case (int)BLBehaveMonsterBrain.DecoratorType.SelectATarget:
                DRFPSelectATarget = reset;
                if (reset != null) DRFSelectATarget = null;
                if (reset != null) DRFSSelectATarget = null;
                break;
            default:
                Resources.LogError("Unable to register reset forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Binds the target's public instance members to forwards, one node at a time. For each of
    /// Init, Tick and Reset it first looks for the full signature (Tree, string, float, IAgent,
    /// object), then the short one (Tree), and keeps a method only if it returns BehaveResult, or
    /// void for Reset. A public BehaveResult property named after the node fills any tick or reset
    /// still missing, through its getter and setter. Only non-null finds are bound, so forwards set
    /// earlier for a member that is not found stay in place.
    /// </summary>
    public override void ReflectForwards(object target)
    {
        // A null target binds nothing and leaves existing forwards as they are.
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

        // The full form is tried first; a method returning anything but BehaveResult is discarded
        // on the next line.
        M = targetType.GetMethod("InitFollowAndAttackTargetAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree), typeof(string), typeof(float), typeof(IAgent), typeof(object) }, null);
        if (M != null) { if (M.ReturnType != typeof(BehaveResult)) M = null; }

        InitM = M;

        M = targetType.GetMethod("TickFollowAndAttackTargetAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree), typeof(string), typeof(float), typeof(IAgent), typeof(object) }, null);
        if (M != null) { if (M.ReturnType != typeof(BehaveResult)) M = null; }

        TickM = M;

        M = targetType.GetMethod("ResetFollowAndAttackTargetAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree), typeof(string), typeof(float), typeof(IAgent), typeof(object) }, null);
        if (M != null) { if (M.ReturnType != typeof(void)) M = null; }

        ResetM = M;

        // The short (Tree) form is tried only when no full form was accepted, so a type with both
        // ends up using the full one.
        if (InitM == null)
        {
            M = targetType.GetMethod("InitFollowAndAttackTargetAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree) }, null);
            if (M != null) { if (M.ReturnType != typeof(BehaveResult)) M = null; }

            InitM = M;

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

        // Looks for a public instance property of type BehaveResult with no index parameters.
        P = targetType.GetProperty("FollowAndAttackTargetAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, typeof(BehaveResult), new System.Type[0], null);

        if (P != null)
        {
            // The getter stands in for a missing tick method and the setter for a missing reset
            // method; GetGetMethod and GetSetMethod return only public accessors, so a read-only
            // property yields no reset forward.
            if (TickM == null) { TickM = P.GetGetMethod(); isTickProperty = true; }
            if (ResetM == null) { ResetM = P.GetSetMethod(); isResetProperty = true; }
        }

        if (InitM != null)
        {
            // CreateDelegate binds the method to target, so each forward calls back into that
            // object.
            if (isInitShort) SetInitForward((int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget, (TickForwardShort)System.Delegate.CreateDelegate(typeof(TickForwardShort), target, InitM));
            else SetInitForward((int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget, (TickForward)System.Delegate.CreateDelegate(typeof(TickForward), target, InitM));
        }

        if (TickM != null)
        {
            // isTickProperty is checked first because it is only set when the getter replaced a
            // missing method.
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

        // Flags are cleared so the kinds found for FollowAndAttackTarget do not carry over to
        // SelectATarget; the same three lookups then repeat for the decorator names.
        isInitShort = false;
        isTickShort = false;
        isResetShort = false;
        isTickProperty = false;
        isResetProperty = false;

        M = targetType.GetMethod("InitSelectATargetDecorator", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree), typeof(string), typeof(float), typeof(IAgent), typeof(object) }, null);
        if (M != null) { if (M.ReturnType != typeof(BehaveResult)) M = null; }

        InitM = M;

        M = targetType.GetMethod("TickSelectATargetDecorator", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree), typeof(string), typeof(float), typeof(IAgent), typeof(object) }, null);
        if (M != null) { if (M.ReturnType != typeof(BehaveResult)) M = null; }

        TickM = M;

        M = targetType.GetMethod("ResetSelectATargetDecorator", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree), typeof(string), typeof(float), typeof(IAgent), typeof(object) }, null);
        if (M != null) { if (M.ReturnType != typeof(void)) M = null; }

        ResetM = M;

        if (InitM == null)
        {
            M = targetType.GetMethod("InitSelectATargetDecorator", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree) }, null);
            if (M != null) { if (M.ReturnType != typeof(BehaveResult)) M = null; }

            InitM = M;

            isInitShort = InitM != null;
        }

        if (TickM == null)
        {
            M = targetType.GetMethod("TickSelectATargetDecorator", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree) }, null);
            if (M != null) { if (M.ReturnType != typeof(BehaveResult)) M = null; }

            TickM = M;

            isTickShort = TickM != null;
        }

        if (ResetM == null)
        {
            M = targetType.GetMethod("ResetSelectATargetDecorator", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Tree) }, null);
            if (M != null) { if (M.ReturnType != typeof(void)) M = null; }

            ResetM = M;

            isResetShort = ResetM != null;
        }

        // Same property fallback under the decorator's name, SelectATargetDecorator.
        P = targetType.GetProperty("SelectATargetDecorator", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, typeof(BehaveResult), new System.Type[0], null);

        if (P != null)
        {
            if (TickM == null) { TickM = P.GetGetMethod(); isTickProperty = true; }
            if (ResetM == null) { ResetM = P.GetSetMethod(); isResetProperty = true; }
        }

        if (InitM != null)
        {
            if (isInitShort) SetInitForward((int)BLBehaveMonsterBrain.DecoratorType.SelectATarget, (TickForwardShort)System.Delegate.CreateDelegate(typeof(TickForwardShort), target, InitM));
            else SetInitForward((int)BLBehaveMonsterBrain.DecoratorType.SelectATarget, (TickForward)System.Delegate.CreateDelegate(typeof(TickForward), target, InitM));
        }

        if (TickM != null)
        {
            if (isTickProperty) SetTickForward((int)BLBehaveMonsterBrain.DecoratorType.SelectATarget, (TickForwardProperty)System.Delegate.CreateDelegate(typeof(TickForwardProperty), target, TickM));
            else if (isTickShort) SetTickForward((int)BLBehaveMonsterBrain.DecoratorType.SelectATarget, (TickForwardShort)System.Delegate.CreateDelegate(typeof(TickForwardShort), target, TickM));
            else SetTickForward((int)BLBehaveMonsterBrain.DecoratorType.SelectATarget, (TickForward)System.Delegate.CreateDelegate(typeof(TickForward), target, TickM));
        }

        if (ResetM != null)
        {
            if (isResetProperty) SetResetForward((int)BLBehaveMonsterBrain.DecoratorType.SelectATarget, (ResetForwardProperty)System.Delegate.CreateDelegate(typeof(ResetForwardProperty), target, ResetM));
            else if (isResetShort) SetResetForward((int)BLBehaveMonsterBrain.DecoratorType.SelectATarget, (ResetForwardShort)System.Delegate.CreateDelegate(typeof(ResetForwardShort), target, ResetM));
            else SetResetForward((int)BLBehaveMonsterBrain.DecoratorType.SelectATarget, (ResetForward)System.Delegate.CreateDelegate(typeof(ResetForward), target, ResetM));
        }
    }

    /// <summary>
    /// Empties all sixteen forward slots, so afterwards every node in TickAgent and ResetAgent
    /// falls back to the agent.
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
        DIFSelectATarget = null;
        DIFSSelectATarget = null;
        DTFSelectATarget = null;
        DTFSSelectATarget = null;
        DTFPSelectATarget = null;
        DRFSelectATarget = null;
        DRFSSelectATarget = null;
        DRFPSelectATarget = null;
    }

    /// <summary>
    /// Forward slots filled by the Set*Forward methods and read by TickAgent and ResetAgent: per
    /// node two init slots, three tick slots and three reset slots. The setters never leave two
    /// slots of the same kind non-null for one node.
    /// </summary>
    TickForward AIFFollowAndAttackTarget;
    TickForwardShort AIFSFollowAndAttackTarget;
    TickForward ATFFollowAndAttackTarget;
    TickForwardShort ATFSFollowAndAttackTarget;
    TickForwardProperty ATFPFollowAndAttackTarget;
    ResetForward ARFFollowAndAttackTarget;
    ResetForwardShort ARFSFollowAndAttackTarget;
    ResetForwardProperty ARFPFollowAndAttackTarget;
    TickForward DIFSelectATarget;
    TickForwardShort DIFSSelectATarget;
    TickForward DTFSelectATarget;
    TickForwardShort DTFSSelectATarget;
    TickForwardProperty DTFPSelectATarget;
    ResetForward DRFSelectATarget;
    ResetForwardShort DRFSSelectATarget;
    ResetForwardProperty DRFPSelectATarget;

    // DECORATOR - SelectATarget
    BehaveResult Tick0(IAgent agent, Tree sender, object data)
    {
        // Marks the decorator as ticked since its last reset so Reset0 acts; it is set before the
        // tick so a node that finishes on this very tick still gets reset.
        rst0 = true;

        // Calls sender.TickAgent, not this tree's, so when this tree runs inside another tree the
        // sender's forwards and agent dispatch handle the node. init0 is true on the first tick
        // and after any Reset0.
        BehaveResult result = sender.TickAgent(agent, (int)BLBehaveMonsterBrain.DecoratorType.SelectATarget, init0, sender, string.Empty, 0f, data);
        // Recorded after the call, so during the decorator's own tick LastTicked still holds the
        // previous node.
        sender.LastTickedDecorator = (int)BLBehaveMonsterBrain.DecoratorType.SelectATarget;

        switch (result)
        {
            case BehaveResult.Success:
                {
                    // Worked case with the example Monster given SelectATarget=Success and
                    // FollowAndAttackTarget=Running,Success: tick 1 passes init to both, the child
                    // runs and the branch returns Running; tick 2 passes init=false to both, the
                    // child succeeds, Reset0 resets the decorator and then the child, and the
                    // branch returns Success.
                    BehaveResult childResult = Tick1(agent, sender, data);
                    if (childResult == BehaveResult.Success)
                    {
                        Reset0(agent, sender, data);
                        return BehaveResult.Success;
                    }
                    if (childResult == BehaveResult.Failure)
                    {
                        Reset0(agent, sender, data);
                        return BehaveResult.Failure;
                    }
                    // Keeps the decorator in its non-init state while the child runs.
                    init0 = false;
                    return BehaveResult.Running;
                }
            case BehaveResult.Failure:
                // A failing decorator ends its branch with Success, without ticking the child.
                Reset0(agent, sender, data);
                return BehaveResult.Success;
        }

        // While the decorator runs, the child is still ticked but its result is dropped.
        BehaveResult runningResult = Tick1(agent, sender, data);
        if (runningResult == BehaveResult.Success || runningResult == BehaveResult.Failure) Reset1(agent, sender, data);
        // The decorator has been ticked once, so later ticks pass init=false until Reset0.
        init0 = false;
        return BehaveResult.Running;
    }

    /// <summary>
    /// The rst0 guard means a branch not ticked since its last reset is not reset again, so the
    /// Reset0 calls inside Tick0 and the one from Reset do not reach the agent twice.
    /// </summary>
    void Reset0(IAgent agent, Tree sender, object data)
    {
        if (!rst0) return;

        init0 = true;
        // Resets the decorator before its child; the child's own guard skips it if it never ran,
        // e.g. when SelectATarget fails, FollowAndAttackTarget was never ticked and gets no reset.
        sender.ResetAgent(agent, (int)BLBehaveMonsterBrain.DecoratorType.SelectATarget, sender, string.Empty, 0f, data);
        Reset1(agent, sender, data);

        rst0 = false;
    }

    // ACTION - FollowAndAttackTarget
    BehaveResult Tick1(IAgent agent, Tree sender, object data)
    {
        // Set first so Reset1 resets the action even when it finishes on this tick.
        rst1 = true;

        BehaveResult result = sender.TickAgent(agent, (int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget, init1, sender, string.Empty, 0f, data);
        sender.LastTickedAction = (int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget;

        // init1 becomes false only while the action is Running: answers Running, Running, Success
        // give init true, false, false, and the tick after that is an init tick again.
        init1 = result != BehaveResult.Running;

        if (result == BehaveResult.Success)
        {
            // Reset1 runs at once on completion, so the action's reset comes before its parent
            // sees the result.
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
    /// Guarded by rst1 like Reset0; it sets init1 back to true and resets the action through
    /// sender.ResetAgent.
    /// </summary>
    void Reset1(IAgent agent, Tree sender, object data)
    {
        if (!rst1) return;

        init1 = true;
        sender.ResetAgent(agent, (int)BLBehaveMonsterBrain.ActionType.FollowAndAttackTarget, sender, string.Empty, 0f, data);

        rst1 = false;
    }

    /// <summary>
    /// Set when a node is ticked and cleared by its reset; while false, the matching Reset method
    /// does nothing.
    /// </summary>
    bool rst0;
    bool rst1;
}
