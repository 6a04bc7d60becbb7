/// <summary>
/// Runs a fixed behaviour tree for an agent. Each Tick advances a two-branch selector: the first
/// branch is action ID 7, and the second is decorator ID 13 guarding action ID 2. The tree keeps
/// its place between ticks in idx0, the init flags and the rst flags. Each leaf calls the sender
/// tree's TickAgent and ResetAgent with its ID, and this class's own TickAgent and ResetAgent
/// dispatch those IDs to delegates stored per node. The Set...Forward overloads fill those delegate
/// slots, and ReflectForwards fills them from matching public members of a target object; an ID
/// with no tick delegate falls back to the agent's Tick or Reset.
/// </summary>
public class BTBehaveMonsterBrainC0T3 : Behave.Runtime.Tree
{
    /// <summary>
    /// Puts the tick state back to its starting values, calls Core.Init and then base.Init with the
    /// agent. When reflectAgent is true, it searches the agent object itself for handler members,
    /// so an agent class that declares methods or properties with the expected names has them bound
    /// as forwards when the tree is built.
    /// </summary>
    internal BTBehaveMonsterBrainC0T3(Behave.Runtime.IAgent agent, bool reflectAgent)
    {
        activeComponent = -1;
        activeID = -1;
        lastTickedAction = BLBehaveMonsterBrain.ActionType.Unknown;
        lastTickedDecorator = BLBehaveMonsterBrain.DecoratorType.Unknown;
        init1 = true;
        init2 = true;
        init3 = true;
        
        Behave.Runtime.Core.Init();
        
        base.Init(agent);
        if(reflectAgent)
        {
            ReflectForwards(agent);
        }
    }
    /// <summary>
    /// Always reflects the agent. Any handler members the agent declares are registered before the
    /// first tick.
    /// </summary>
    internal BTBehaveMonsterBrainC0T3(Behave.Runtime.IAgent agent) : this(agent, true)
    {
    }

    /// <summary>
    /// Starts at -1 and is only read back through ActiveComponent.
    /// </summary>
    private int activeComponent = -1;
    /// <summary>
    /// Holds the node ID while TickAgent or ResetAgent is dispatching it and -1 at every other
    /// time. ActiveID therefore shows the executing ID only when read from inside a forwarded
    /// delegate or an agent callback.
    /// </summary>
    private int activeID = -1;
    /// <summary>
    /// Copied from Resources.Time at the start of each Tick and read back through LastTickTime.
    /// </summary>
    private float lastTickTime;
    /// <summary>
    /// Follows whichever of LastTickedAction or LastTickedDecorator was last written through its
    /// property setter. Reset clears the two typed fields directly, so this value survives a reset.
    /// </summary>
    private int lastTicked;
    /// <summary>
    /// Taken from the sender's ActiveContext on every Tick and put back to Unknown by Reset.
    /// </summary>
    private BLBehaveMonsterBrain.ContextType activeContext;
    private BLBehaveMonsterBrain.ActionType lastTickedAction = BLBehaveMonsterBrain.ActionType.Unknown;
    private BLBehaveMonsterBrain.DecoratorType lastTickedDecorator = BLBehaveMonsterBrain.DecoratorType.Unknown;
    /// <summary>
    /// The init flag passed to the most recent TickAgent call. It keeps that value after the call
    /// returns and is exposed as TickInit.
    /// </summary>
    private bool m_Init;
    /// <summary>
    /// Per-leaf flags saying whether the next TickAgent call for that leaf is an init call. Each is
    /// true at the start and after its leaf is reset, and is cleared once the leaf returns Running.
    /// </summary>
    private bool init1 = true;
    private bool init2 = true;
    private bool init3 = true;

    /// <summary>
    /// Only calls Core.Init. Unlike the other constructors it neither calls base.Init nor binds any
    /// forwards, so no agent is attached and every ID uses the agent fallback until forwards are
    /// set.
    /// </summary>
    internal BTBehaveMonsterBrainC0T3()
    {
        Behave.Runtime.Core.Init();
    }

    /// <summary>
    /// The context copied from the sender on the latest Tick, as an int; it reads Unknown after
    /// Reset.
    /// </summary>
    public override int ActiveContext { 
        get
        {
            return (int)activeContext;
        }
    }

    public override float Frequency
    {
        get
        {
            return 1.000000f;
        }
    }

    public override int ActiveID { 
        get
        {
            return activeID;
        }
    }

    public override int LastTicked {
        get
        {
            return lastTicked;
        }
    }

    /// <summary>
    /// The leaves write this on the sender after each TickAgent call. The setter also copies the
    /// value into lastTicked. Example: in one tick where the decorator succeeds, Tick2 writes 13
    /// through LastTickedDecorator and then Tick3 writes 2 here, so LastTicked ends at 2 while
    /// LastTickedDecorator stays 13.
    /// </summary>
    public override int LastTickedAction {
        get
        {
            return (int)lastTickedAction;
        }
        set
        {
            lastTickedAction = (BLBehaveMonsterBrain.ActionType)value;
            lastTicked = (int)lastTickedAction;
        }
    }

    /// <summary>
    /// Written by Tick2 after the decorator's TickAgent call; like LastTickedAction, its setter
    /// also overwrites lastTicked.
    /// </summary>
    public override int LastTickedDecorator {
        get
        {
            return (int)lastTickedDecorator;
        }
        set
        {
            lastTickedDecorator = (BLBehaveMonsterBrain.DecoratorType)value;
            lastTicked = (int)lastTickedDecorator;
        }
    }

    public override float LastTickTime {
        get
        {
            return lastTickTime;
        }
    }

    public override string Name {
        get
        {
            return "SkeletonWorld.HealthAndRun";
        }
    }

    public override string ToString()
    {
        return this.Name;
    }

    public override int ActiveComponent {
        get
        {
            return activeComponent;
        }
    }

    public override bool TickInit {
        get
        {
            return m_Init;
        }
    }

    public override int DataSize
    {
        get
        {
            return 64;
        }
    }

    /// <summary>
    /// This tree reports no debug data and returns null for its asset, active asset component and
    /// reference tree.
    /// </summary>
    public override bool DebugAvailable
    {
        get
        {
            return false;
        }
    }

    public override object AssetData
    {
        get
        {
            return null;
        }
    }

    public override object ActiveAssetComponent
    {
        get
        {
            return null;
        }
    }

    public override object ActiveReferenceTree
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Records the sender's context and the current time, then runs one step of the root selector.
    /// Tick0 already resets its subtree when it finishes, so here Reset mainly clears the recorded
    /// action, decorator and context; Reset0 returns at once because rst0 is already clear. This
    /// clearing is skipped when another tree is the sender.
    /// </summary>
    public override Behave.Runtime.BehaveResult Tick(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        activeContext = (BLBehaveMonsterBrain.ContextType)sender.ActiveContext;
        lastTickTime = Behave.Runtime.Resources.Time;

        var result = Tick0(agent,sender,data);
        if(result != Behave.Runtime.BehaveResult.Running && sender == this)
        {
            Reset(agent,sender,data);
        }

        return result;
    }

    /// <summary>
    /// Clears the recorded state and resets the root. Reset0 does nothing if the root has not been
    /// ticked since its last reset, so a second Reset sends no extra leaf resets.
    /// </summary>
    public override void Reset(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        // These fields are assigned directly rather than through the setters, so lastTicked keeps
        // its last value.
        lastTickedAction = BLBehaveMonsterBrain.ActionType.Unknown;
        lastTickedDecorator = BLBehaveMonsterBrain.DecoratorType.Unknown;
        activeContext = BLBehaveMonsterBrain.ContextType.Unknown;
        Reset0(agent, sender, data);
    }

    /// <summary>
    /// Runs one leaf ID for the tree that is executing it. For the three IDs known here, an init
    /// tick first calls the init delegate, preferring the full one over the short one. A Failure
    /// from it fails the leaf at once; any other init result is ignored. The leaf then returns the
    /// result of the first tick delegate present, checked in the order full, short, property.
    /// </summary>
    public override Behave.Runtime.BehaveResult TickAgent(Behave.Runtime.IAgent agent, int id, bool init, Behave.Runtime.Tree sender, string stringParameter, float floatParameter, object data)
    {
        // Set before any delegate runs, so a handler reading ActiveID sees the ID being ticked.
        activeID = id;
        // Stored before dispatch and never cleared, so TickInit reports the flag of the latest
        // dispatch even after it returns.
        m_Init = init;
        switch(id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.MoveToTarget:
            {
                // Init delegates run only when the caller passes init true. The leaves do that on
                // a leaf's first tick and again after each of its resets.
                if(init)
                {
                    if(AIFMoveToTarget != null)
                    {
                        if(AIFMoveToTarget(sender, stringParameter, floatParameter, agent, data) == Behave.Runtime.BehaveResult.Failure)
                        {
                            activeID = -1;
                            return Behave.Runtime.BehaveResult.Failure;
                        }
                    }
                    else if(AIFSMoveToTarget != null)
                    {
                        // The short form receives only the sender tree. The string, float, agent
                        // and data arguments are not passed to it.
                        if(AIFSMoveToTarget(sender) == Behave.Runtime.BehaveResult.Failure)
                        {
                            activeID = -1;
                            return Behave.Runtime.BehaveResult.Failure;
                        }
                    }
                }

                // At most one of the three tick slots for an ID is non-null, because each
                // SetTickForward overload clears the other two whenever it stores a non-null
                // delegate.
                if(ATFMoveToTarget != null)
                {
                    Behave.Runtime.BehaveResult result = ATFMoveToTarget(sender, stringParameter, floatParameter, agent, data);
                    activeID = -1;
                    return result;
                }
                else if(ATFSMoveToTarget != null)
                {
                    Behave.Runtime.BehaveResult result = ATFSMoveToTarget(sender);
                    activeID = -1;
                    return result;
                }
                else if(ATFPMoveToTarget != null)
                {
                    // The property-shaped tick delegate takes no arguments at all.
                    Behave.Runtime.BehaveResult result = ATFPMoveToTarget();
                    activeID = -1;
                    return result;
                }
                // With no tick delegate the case breaks out to the agent fallback below. This
                // happens even if an init delegate has just run and returned Success.
                break;
            }
            case (int)BLBehaveMonsterBrain.ActionType.CheckUseHealthSkill:
            {
                if(init)
                {
                    if(AIFCheckUseHealthSkill != null)
                    {
                        if(AIFCheckUseHealthSkill(sender, stringParameter, floatParameter, agent, data) == Behave.Runtime.BehaveResult.Failure)
                        {
                            activeID = -1;
                            return Behave.Runtime.BehaveResult.Failure;
                        }
                    }
                    else if(AIFSCheckUseHealthSkill != null)
                    {
                        if(AIFSCheckUseHealthSkill(sender) == Behave.Runtime.BehaveResult.Failure)
                        {
                            activeID = -1;
                            return Behave.Runtime.BehaveResult.Failure;
                        }
                    }
                }

                if(ATFCheckUseHealthSkill != null)
                {
                    Behave.Runtime.BehaveResult result = ATFCheckUseHealthSkill(sender, stringParameter, floatParameter, agent, data);
                    activeID = -1;
                    return result;
                }
                else if(ATFSCheckUseHealthSkill != null)
                {
                    Behave.Runtime.BehaveResult result = ATFSCheckUseHealthSkill(sender);
                    activeID = -1;
                    return result;
                }
                else if(ATFPCheckUseHealthSkill != null)
                {
                    Behave.Runtime.BehaveResult result = ATFPCheckUseHealthSkill();
                    activeID = -1;
                    return result;
                }
                break;
            }
            // The decorator ID follows the same init-then-tick pattern as the actions. Its result
            // decides, in Tick2, whether the guarded action's result is passed on.
            case (int)BLBehaveMonsterBrain.DecoratorType.GetAPathTarget:
            {
                if(init)
                {
                    if(DIFGetAPathTarget != null)
                    {
                        if(DIFGetAPathTarget(sender, stringParameter, floatParameter, agent, data) == Behave.Runtime.BehaveResult.Failure)
                        {
                            activeID = -1;
                            return Behave.Runtime.BehaveResult.Failure;
                        }
                    }
                    else if(DIFSGetAPathTarget != null)
                    {
                        if(DIFSGetAPathTarget(sender) == Behave.Runtime.BehaveResult.Failure)
                        {
                            activeID = -1;
                            return Behave.Runtime.BehaveResult.Failure;
                        }
                    }
                }

                if(DTFGetAPathTarget != null)
                {
                    Behave.Runtime.BehaveResult result = DTFGetAPathTarget(sender, stringParameter, floatParameter, agent, data);
                    activeID = -1;
                    return result;
                }
                else if(DTFSGetAPathTarget != null)
                {
                    Behave.Runtime.BehaveResult result = DTFSGetAPathTarget(sender);
                    activeID = -1;
                    return result;
                }
                else if(DTFPGetAPathTarget != null)
                {
                    Behave.Runtime.BehaveResult result = DTFPGetAPathTarget();
                    activeID = -1;
                    return result;
                }
                break;
            }
        }

        // Reached for IDs not handled above and for handled IDs that have no tick delegate. The
        // agent gets the sender and the init flag but not the string, float or data arguments.
        Behave.Runtime.BehaveResult defaultResult = agent.Tick(sender, init);
        activeID = -1;
        return defaultResult;
    }

    /// <summary>
    /// Resets one leaf ID using the first reset delegate present, in the order full, short,
    /// property. It falls back to agent.Reset(sender) when none is set or the ID is not one of the
    /// three. Reset delegates return nothing, so no result comes back to the leaf.
    /// </summary>
    public override void ResetAgent(Behave.Runtime.IAgent agent, int id, Behave.Runtime.Tree sender, string stringParameter, float floatParameter, object data)
    {
        activeID = id;
        switch(id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.MoveToTarget:
            {
                if(ARFMoveToTarget != null)
                {
                    ARFMoveToTarget(sender, stringParameter, floatParameter, agent, data);
                    activeID = -1;
                    return;
                }
                else if(ARFSMoveToTarget != null)
                {
                    ARFSMoveToTarget(sender);
                    activeID = -1;
                    return;
                }
                else if(ARFPMoveToTarget != null)
                {
                    // The property-shaped reset is always handed BehaveResult.Success. A property
                    // setter bound by ReflectForwards therefore receives Success on every reset.
                    ARFPMoveToTarget(Behave.Runtime.BehaveResult.Success);
                    activeID = -1;
                    return;
                }
                break;
            }
            case (int)BLBehaveMonsterBrain.ActionType.CheckUseHealthSkill:
            {
                if(ARFCheckUseHealthSkill != null)
                {
                    ARFCheckUseHealthSkill(sender, stringParameter, floatParameter, agent, data);
                    activeID = -1;
                    return;
                }
                else if(ARFSCheckUseHealthSkill != null)
                {
                    ARFSCheckUseHealthSkill(sender);
                    activeID = -1;
                    return;
                }
                else if(ARFPCheckUseHealthSkill != null)
                {
                    ARFPCheckUseHealthSkill(Behave.Runtime.BehaveResult.Success);
                    activeID = -1;
                    return;
                }
                break;
            }
            case (int)BLBehaveMonsterBrain.DecoratorType.GetAPathTarget:
            {
                if(DRFGetAPathTarget != null)
                {
                    DRFGetAPathTarget(sender, stringParameter, floatParameter, agent, data);
                    activeID = -1;
                    return;
                }
                else if(DRFSGetAPathTarget != null)
                {
                    DRFSGetAPathTarget(sender);
                    activeID = -1;
                    return;
                }
                else if(DRFPGetAPathTarget != null)
                {
                    DRFPGetAPathTarget(Behave.Runtime.BehaveResult.Success);
                    activeID = -1;
                    return;
                }
                break;
            }
        }
        // Same fallback as in TickAgent: unknown IDs, and known IDs with no reset delegate, are
        // reset by the agent.
        agent.Reset(sender);
        activeID = -1;
    }

    /// <summary>
    /// Stores a full-signature init delegate for an ID. A non-null value clears the short init slot
    /// for that ID, so only one init delegate is present at a time. Passing null clears only this
    /// slot and leaves a short delegate in place. There is no property-shaped init slot.
    /// </summary>
    public override void SetInitForward(int id, Behave.Runtime.TickForward init)
    {
        switch(id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.MoveToTarget:
            {
                this.AIFMoveToTarget = init;
                if(init != null)
                {
                    this.AIFSMoveToTarget = null;
                }
                break;
            }
            case (int)BLBehaveMonsterBrain.ActionType.CheckUseHealthSkill:
            {
                this.AIFCheckUseHealthSkill = init;
                if(init != null)
                {
                    this.AIFSCheckUseHealthSkill = null;
                }
                break;
            }
            case (int)BLBehaveMonsterBrain.DecoratorType.GetAPathTarget:
            {
                this.DIFGetAPathTarget = init;
                if(init != null)
                {
                    this.DIFSGetAPathTarget = null;
                }
                break;
            }
            // An ID this tree does not contain is logged with its action/decorator classification
            // and otherwise ignored, so the registration has no effect.
            default:
                Behave.Runtime.Resources.LogError("Unable to register init forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// A non-null value clears the short and property tick slots for the ID; null clears only this
    /// slot. Example: registering a property tick for the decorator and then a full one leaves only
    /// the full one, which TickAgent then calls.
    /// </summary>
    public override void SetTickForward(int id, Behave.Runtime.TickForward tick)
    {
        switch(id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.MoveToTarget:
            {
                this.ATFMoveToTarget = tick;
                if(tick != null)
                {
                    this.ATFSMoveToTarget = null;
                }
                if(tick != null)
                {
                    this.ATFPMoveToTarget = null;
                }
                break;
            }
            case (int)BLBehaveMonsterBrain.ActionType.CheckUseHealthSkill:
            {
                this.ATFCheckUseHealthSkill = tick;
                if(tick != null)
                {
                    this.ATFSCheckUseHealthSkill = null;
                }
                if(tick != null)
                {
                    this.ATFPCheckUseHealthSkill = null;
                }
                break;
            }
            case (int)BLBehaveMonsterBrain.DecoratorType.GetAPathTarget:
            {
                this.DTFGetAPathTarget = tick;
                if(tick != null)
                {
                    this.DTFSGetAPathTarget = null;
                }
                if(tick != null)
                {
                    this.DTFPGetAPathTarget = null;
                }
                break;
            }
            default:
                Behave.Runtime.Resources.LogError("Unable to register tick forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Reset delegates follow the same rule: a non-null full-signature reset clears the short and
    /// property reset slots for the same ID.
    /// </summary>
    public override void SetResetForward(int id, Behave.Runtime.ResetForward reset)
    {
        switch(id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.MoveToTarget:
            {
                this.ARFMoveToTarget = reset;
                if(reset != null)
                {
                    this.ARFSMoveToTarget = null;
                }
                if(reset != null)
                {
                    this.ARFPMoveToTarget = null;
                }
                break;
            }
            case (int)BLBehaveMonsterBrain.ActionType.CheckUseHealthSkill:
            {
                this.ARFCheckUseHealthSkill = reset;
                if(reset != null)
                {
                    this.ARFSCheckUseHealthSkill = null;
                }
                if(reset != null)
                {
                    this.ARFPCheckUseHealthSkill = null;
                }
                break;
            }
            case (int)BLBehaveMonsterBrain.DecoratorType.GetAPathTarget:
            {
                this.DRFGetAPathTarget = reset;
                if(reset != null)
                {
                    this.DRFSGetAPathTarget = null;
                }
                if(reset != null)
                {
                    this.DRFPGetAPathTarget = null;
                }
                break;
            }
            default:
                Behave.Runtime.Resources.LogError("Unable to register reset forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Mirror of the full init overload: a non-null short init delegate clears the full one.
    /// TickAgent checks the full slot first, so without this clearing a stale full delegate would
    /// take precedence.
    /// </summary>
    public override void SetInitForward(int id, Behave.Runtime.TickForwardShort init)
    {
        switch(id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.MoveToTarget:
            {
                this.AIFSMoveToTarget = init;
                if(init != null)
                {
                    this.AIFMoveToTarget = null;
                }
                break;
            }
            case (int)BLBehaveMonsterBrain.ActionType.CheckUseHealthSkill:
            {
                this.AIFSCheckUseHealthSkill = init;
                if(init != null)
                {
                    this.AIFCheckUseHealthSkill = null;
                }
                break;
            }
            case (int)BLBehaveMonsterBrain.DecoratorType.GetAPathTarget:
            {
                this.DIFSGetAPathTarget = init;
                if(init != null)
                {
                    this.DIFGetAPathTarget = null;
                }
                break;
            }
            default:
                Behave.Runtime.Resources.LogError("Unable to register init forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// A non-null short tick delegate clears both the full and property slots, so it becomes the
    /// one TickAgent calls for that ID.
    /// </summary>
    public override void SetTickForward(int id, Behave.Runtime.TickForwardShort tick)
    {
        switch(id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.MoveToTarget:
            {
                this.ATFSMoveToTarget = tick;
                if(tick != null)
                {
                    this.ATFMoveToTarget = null;
                }
                if(tick != null)
                {
                    this.ATFPMoveToTarget = null;
                }
                break;
            }
            case (int)BLBehaveMonsterBrain.ActionType.CheckUseHealthSkill:
            {
                this.ATFSCheckUseHealthSkill = tick;
                if(tick != null)
                {
                    this.ATFCheckUseHealthSkill = null;
                }
                if(tick != null)
                {
                    this.ATFPCheckUseHealthSkill = null;
                }
                break;
            }
            case (int)BLBehaveMonsterBrain.DecoratorType.GetAPathTarget:
            {
                this.DTFSGetAPathTarget = tick;
                if(tick != null)
                {
                    this.DTFGetAPathTarget = null;
                }
                if(tick != null)
                {
                    this.DTFPGetAPathTarget = null;
                }
                break;
            }
            default:
                Behave.Runtime.Resources.LogError("Unable to register tick forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// A non-null short reset delegate clears the full and property reset slots for the same ID.
    /// </summary>
    public override void SetResetForward(int id, Behave.Runtime.ResetForwardShort reset)
    {
        switch(id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.MoveToTarget:
            {
                this.ARFSMoveToTarget = reset;
                if(reset != null)
                {
                    this.ARFMoveToTarget = null;
                }
                if(reset != null)
                {
                    this.ARFPMoveToTarget = null;
                }
                break;
            }
            case (int)BLBehaveMonsterBrain.ActionType.CheckUseHealthSkill:
            {
                this.ARFSCheckUseHealthSkill = reset;
                if(reset != null)
                {
                    this.ARFCheckUseHealthSkill = null;
                }
                if(reset != null)
                {
                    this.ARFPCheckUseHealthSkill = null;
                }
                break;
            }
            case (int)BLBehaveMonsterBrain.DecoratorType.GetAPathTarget:
            {
                this.DRFSGetAPathTarget = reset;
                if(reset != null)
                {
                    this.DRFGetAPathTarget = null;
                }
                if(reset != null)
                {
                    this.DRFPGetAPathTarget = null;
                }
                break;
            }
            default:
                Behave.Runtime.Resources.LogError("Unable to register reset forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Stores the parameterless tick delegate. Given a non-null value it clears the full and short
    /// slots, so TickAgent reaches its third branch for that ID.
    /// </summary>
    public override void SetTickForward(int id, Behave.Runtime.TickForwardProperty tick)
    {
        switch(id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.MoveToTarget:
            {
                this.ATFPMoveToTarget = tick;
                if(tick != null)
                {
                    this.ATFMoveToTarget = null;
                }
                if(tick != null)
                {
                    this.ATFSMoveToTarget = null;
                }
                break;
            }
            case (int)BLBehaveMonsterBrain.ActionType.CheckUseHealthSkill:
            {
                this.ATFPCheckUseHealthSkill = tick;
                if(tick != null)
                {
                    this.ATFCheckUseHealthSkill = null;
                }
                if(tick != null)
                {
                    this.ATFSCheckUseHealthSkill = null;
                }
                break;
            }
            case (int)BLBehaveMonsterBrain.DecoratorType.GetAPathTarget:
            {
                this.DTFPGetAPathTarget = tick;
                if(tick != null)
                {
                    this.DTFGetAPathTarget = null;
                }
                if(tick != null)
                {
                    this.DTFSGetAPathTarget = null;
                }
                break;
            }
            default:
                Behave.Runtime.Resources.LogError("Unable to register tick forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Stores the reset delegate that ResetAgent calls with BehaveResult.Success. A non-null value
    /// clears the full and short reset slots.
    /// </summary>
    public override void SetResetForward(int id, Behave.Runtime.ResetForwardProperty reset)
    {
        switch(id)
        {
            case (int)BLBehaveMonsterBrain.ActionType.MoveToTarget:
            {
                this.ARFPMoveToTarget = reset;
                if(reset != null)
                {
                    this.ARFMoveToTarget = null;
                }
                if(reset != null)
                {
                    this.ARFSMoveToTarget = null;
                }
                break;
            }
            case (int)BLBehaveMonsterBrain.ActionType.CheckUseHealthSkill:
            {
                this.ARFPCheckUseHealthSkill = reset;
                if(reset != null)
                {
                    this.ARFCheckUseHealthSkill = null;
                }
                if(reset != null)
                {
                    this.ARFSCheckUseHealthSkill = null;
                }
                break;
            }
            case (int)BLBehaveMonsterBrain.DecoratorType.GetAPathTarget:
            {
                this.DRFPGetAPathTarget = reset;
                if(reset != null)
                {
                    this.DRFGetAPathTarget = null;
                }
                if(reset != null)
                {
                    this.DRFSGetAPathTarget = null;
                }
                break;
            }
            default:
                Behave.Runtime.Resources.LogError("Unable to register reset forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Binds handlers found on target by name, one block per node, and registers them through the
    /// Set...Forward overloads. Only public instance members are searched. For init, tick and reset
    /// it first looks for the five-parameter form, then for a single Tree parameter. Tick and reset
    /// can then also fall back to the getter or setter of a BehaveResult property named after the
    /// node. Roles with no match are left as they were.
    /// </summary>
    public override void ReflectForwards(object target)
    {
        // A null target changes nothing; existing forwards stay bound. ResetForwards is what
        // clears them.
        if(target == null)
        {
            return;
        }
        #region Action MoveToTarget
        {
            System.Type type = target.GetType();
            System.Reflection.MethodInfo methodInitMoveToTargetAction;
            System.Reflection.MethodInfo methodTickMoveToTargetAction;
            System.Reflection.MethodInfo methodResetMoveToTargetAction;
            System.Reflection.PropertyInfo propertyMoveToTargetAction;
            bool useShortInit1 = false;
            bool useShortTick1 = false;
            bool useShortReset1 = false;
            bool useTickProperty = false;
            bool useResetProperty = false;
            // Looks up the five-parameter form. A method with these parameters but the wrong
            // return type is discarded, which lets the single-Tree lookup below run instead.
            methodInitMoveToTargetAction = type.GetMethod("InitMoveToTargetAction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Behave.Runtime.Tree), typeof(string), typeof(float), typeof(Behave.Runtime.IAgent), typeof(object)}, null);
            if(methodInitMoveToTargetAction == null || methodInitMoveToTargetAction.ReturnType != typeof(Behave.Runtime.BehaveResult))
            {
                methodInitMoveToTargetAction = null;
            }
            methodTickMoveToTargetAction = type.GetMethod("TickMoveToTargetAction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Behave.Runtime.Tree), typeof(string), typeof(float), typeof(Behave.Runtime.IAgent), typeof(object)}, null);
            if(methodTickMoveToTargetAction == null || methodTickMoveToTargetAction.ReturnType != typeof(Behave.Runtime.BehaveResult))
            {
                methodTickMoveToTargetAction = null;
            }
            methodResetMoveToTargetAction = type.GetMethod("ResetMoveToTargetAction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Behave.Runtime.Tree), typeof(string), typeof(float), typeof(Behave.Runtime.IAgent), typeof(object)}, null);
            // Reset handlers must return void. A method of this name that returns a value is
            // treated as absent.
            if(methodResetMoveToTargetAction == null || methodResetMoveToTargetAction.ReturnType != typeof(void))
            {
                methodResetMoveToTargetAction = null;
            }

            // The single-Tree form is tried only when the full form was not found, so a target
            // with both gets the full one bound. useShortInit1 records which form was found so the
            // matching delegate type is created.
            if(methodInitMoveToTargetAction == null)
            {
                methodInitMoveToTargetAction = type.GetMethod("InitMoveToTargetAction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Behave.Runtime.Tree)}, null);
                if(methodInitMoveToTargetAction == null || methodInitMoveToTargetAction.ReturnType != typeof(Behave.Runtime.BehaveResult))
                {
                    methodInitMoveToTargetAction = null;
                }
                useShortInit1 = methodInitMoveToTargetAction != null;
            }
            if(methodTickMoveToTargetAction == null)
            {
                methodTickMoveToTargetAction = type.GetMethod("TickMoveToTargetAction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Behave.Runtime.Tree)}, null);
                if(methodTickMoveToTargetAction == null || methodTickMoveToTargetAction.ReturnType != typeof(Behave.Runtime.BehaveResult))
                {
                    methodTickMoveToTargetAction = null;
                }
                useShortTick1 = methodTickMoveToTargetAction != null;
            }
            if(methodResetMoveToTargetAction == null)
            {
                methodResetMoveToTargetAction = type.GetMethod("ResetMoveToTargetAction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Behave.Runtime.Tree)}, null);
                if(methodResetMoveToTargetAction == null || methodResetMoveToTargetAction.ReturnType != typeof(void))
                {
                    methodResetMoveToTargetAction = null;
                }
                useShortReset1 = methodResetMoveToTargetAction != null;
            }

            // The property must be public, non-indexed and of type BehaveResult. Its getter
            // becomes the tick handler and its setter the reset handler, but only for a role where
            // no method was found. A property without a public setter yields a null reset method,
            // and nothing is registered for reset.
            propertyMoveToTargetAction = type.GetProperty("MoveToTargetAction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, typeof(Behave.Runtime.BehaveResult), new System.Type[]{}, null);
            if(propertyMoveToTargetAction != null)
            {
                if(methodTickMoveToTargetAction == null)
                {
                    methodTickMoveToTargetAction = propertyMoveToTargetAction.GetGetMethod();
                    // useTickProperty and useResetProperty choose the delegate type below. Checking
                    // them before the short flags matters, because a getter would not bind as a
                    // TickForwardShort.
                    useTickProperty = true;
                }
                if(methodResetMoveToTargetAction == null)
                {
                    methodResetMoveToTargetAction = propertyMoveToTargetAction.GetSetMethod();
                    useResetProperty = true;
                }
            }

            // Init has no property form, so only the short or full delegate type is used here.
            if(methodInitMoveToTargetAction != null)
            {
                if(useShortInit1)
                {
                    SetInitForward((int)BLBehaveMonsterBrain.ActionType.MoveToTarget, (Behave.Runtime.TickForwardShort)System.Delegate.CreateDelegate(typeof(Behave.Runtime.TickForwardShort), target, methodInitMoveToTargetAction));
                }
                else
                {
                    SetInitForward((int)BLBehaveMonsterBrain.ActionType.MoveToTarget, (Behave.Runtime.TickForward)System.Delegate.CreateDelegate(typeof(Behave.Runtime.TickForward), target, methodInitMoveToTargetAction));
                }
            }
            if(methodTickMoveToTargetAction != null)
            {
                if(useTickProperty)
                {
                    SetTickForward((int)BLBehaveMonsterBrain.ActionType.MoveToTarget, (Behave.Runtime.TickForwardProperty)System.Delegate.CreateDelegate(typeof(Behave.Runtime.TickForwardProperty), target, methodTickMoveToTargetAction));
                }
                else if(useShortTick1)
                {
                    SetTickForward((int)BLBehaveMonsterBrain.ActionType.MoveToTarget, (Behave.Runtime.TickForwardShort)System.Delegate.CreateDelegate(typeof(Behave.Runtime.TickForwardShort), target, methodTickMoveToTargetAction));
                }
                else
                {
                    SetTickForward((int)BLBehaveMonsterBrain.ActionType.MoveToTarget, (Behave.Runtime.TickForward)System.Delegate.CreateDelegate(typeof(Behave.Runtime.TickForward), target, methodTickMoveToTargetAction));
                }
            }
            // The reset delegate type is chosen in the same order as for tick: property, then
            // short, then full. Delegate.CreateDelegate throws if the found member's signature
            // does not fit the chosen delegate type.
            if(methodResetMoveToTargetAction != null)
            {
                if(useResetProperty)
                {
                    SetResetForward((int)BLBehaveMonsterBrain.ActionType.MoveToTarget, (Behave.Runtime.ResetForwardProperty)System.Delegate.CreateDelegate(typeof(Behave.Runtime.ResetForwardProperty), target, methodResetMoveToTargetAction));
                }
                else if(useShortReset1)
                {
                    SetResetForward((int)BLBehaveMonsterBrain.ActionType.MoveToTarget, (Behave.Runtime.ResetForwardShort)System.Delegate.CreateDelegate(typeof(Behave.Runtime.ResetForwardShort), target, methodResetMoveToTargetAction));
                }
                else
                {
                    SetResetForward((int)BLBehaveMonsterBrain.ActionType.MoveToTarget, (Behave.Runtime.ResetForward)System.Delegate.CreateDelegate(typeof(Behave.Runtime.ResetForward), target, methodResetMoveToTargetAction));
                }
            }
        }
        #endregion
        #region Action CheckUseHealthSkill
        {
            // Same lookup and registration as the MoveToTarget block, here for the
            // CheckUseHealthSkill members. Its own local flags keep one node's choices from
            // leaking into another's.
            System.Type type = target.GetType();
            System.Reflection.MethodInfo methodInitCheckUseHealthSkillAction;
            System.Reflection.MethodInfo methodTickCheckUseHealthSkillAction;
            System.Reflection.MethodInfo methodResetCheckUseHealthSkillAction;
            System.Reflection.PropertyInfo propertyCheckUseHealthSkillAction;
            bool useShortInit2 = false;
            bool useShortTick2 = false;
            bool useShortReset2 = false;
            bool useTickProperty = false;
            bool useResetProperty = false;
            methodInitCheckUseHealthSkillAction = type.GetMethod("InitCheckUseHealthSkillAction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Behave.Runtime.Tree), typeof(string), typeof(float), typeof(Behave.Runtime.IAgent), typeof(object)}, null);
            if(methodInitCheckUseHealthSkillAction == null || methodInitCheckUseHealthSkillAction.ReturnType != typeof(Behave.Runtime.BehaveResult))
            {
                methodInitCheckUseHealthSkillAction = null;
            }
            methodTickCheckUseHealthSkillAction = type.GetMethod("TickCheckUseHealthSkillAction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Behave.Runtime.Tree), typeof(string), typeof(float), typeof(Behave.Runtime.IAgent), typeof(object)}, null);
            if(methodTickCheckUseHealthSkillAction == null || methodTickCheckUseHealthSkillAction.ReturnType != typeof(Behave.Runtime.BehaveResult))
            {
                methodTickCheckUseHealthSkillAction = null;
            }
            methodResetCheckUseHealthSkillAction = type.GetMethod("ResetCheckUseHealthSkillAction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Behave.Runtime.Tree), typeof(string), typeof(float), typeof(Behave.Runtime.IAgent), typeof(object)}, null);
            if(methodResetCheckUseHealthSkillAction == null || methodResetCheckUseHealthSkillAction.ReturnType != typeof(void))
            {
                methodResetCheckUseHealthSkillAction = null;
            }

            if(methodInitCheckUseHealthSkillAction == null)
            {
                methodInitCheckUseHealthSkillAction = type.GetMethod("InitCheckUseHealthSkillAction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Behave.Runtime.Tree)}, null);
                if(methodInitCheckUseHealthSkillAction == null || methodInitCheckUseHealthSkillAction.ReturnType != typeof(Behave.Runtime.BehaveResult))
                {
                    methodInitCheckUseHealthSkillAction = null;
                }
                useShortInit2 = methodInitCheckUseHealthSkillAction != null;
            }
            if(methodTickCheckUseHealthSkillAction == null)
            {
                methodTickCheckUseHealthSkillAction = type.GetMethod("TickCheckUseHealthSkillAction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Behave.Runtime.Tree)}, null);
                if(methodTickCheckUseHealthSkillAction == null || methodTickCheckUseHealthSkillAction.ReturnType != typeof(Behave.Runtime.BehaveResult))
                {
                    methodTickCheckUseHealthSkillAction = null;
                }
                useShortTick2 = methodTickCheckUseHealthSkillAction != null;
            }
            if(methodResetCheckUseHealthSkillAction == null)
            {
                methodResetCheckUseHealthSkillAction = type.GetMethod("ResetCheckUseHealthSkillAction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Behave.Runtime.Tree)}, null);
                if(methodResetCheckUseHealthSkillAction == null || methodResetCheckUseHealthSkillAction.ReturnType != typeof(void))
                {
                    methodResetCheckUseHealthSkillAction = null;
                }
                useShortReset2 = methodResetCheckUseHealthSkillAction != null;
            }

            propertyCheckUseHealthSkillAction = type.GetProperty("CheckUseHealthSkillAction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, typeof(Behave.Runtime.BehaveResult), new System.Type[]{}, null);
            if(propertyCheckUseHealthSkillAction != null)
            {
                if(methodTickCheckUseHealthSkillAction == null)
                {
                    methodTickCheckUseHealthSkillAction = propertyCheckUseHealthSkillAction.GetGetMethod();
                    useTickProperty = true;
                }
                if(methodResetCheckUseHealthSkillAction == null)
                {
                    methodResetCheckUseHealthSkillAction = propertyCheckUseHealthSkillAction.GetSetMethod();
                    useResetProperty = true;
                }
            }

            if(methodInitCheckUseHealthSkillAction != null)
            {
                if(useShortInit2)
                {
                    SetInitForward((int)BLBehaveMonsterBrain.ActionType.CheckUseHealthSkill, (Behave.Runtime.TickForwardShort)System.Delegate.CreateDelegate(typeof(Behave.Runtime.TickForwardShort), target, methodInitCheckUseHealthSkillAction));
                }
                else
                {
                    SetInitForward((int)BLBehaveMonsterBrain.ActionType.CheckUseHealthSkill, (Behave.Runtime.TickForward)System.Delegate.CreateDelegate(typeof(Behave.Runtime.TickForward), target, methodInitCheckUseHealthSkillAction));
                }
            }
            if(methodTickCheckUseHealthSkillAction != null)
            {
                if(useTickProperty)
                {
                    SetTickForward((int)BLBehaveMonsterBrain.ActionType.CheckUseHealthSkill, (Behave.Runtime.TickForwardProperty)System.Delegate.CreateDelegate(typeof(Behave.Runtime.TickForwardProperty), target, methodTickCheckUseHealthSkillAction));
                }
                else if(useShortTick2)
                {
                    SetTickForward((int)BLBehaveMonsterBrain.ActionType.CheckUseHealthSkill, (Behave.Runtime.TickForwardShort)System.Delegate.CreateDelegate(typeof(Behave.Runtime.TickForwardShort), target, methodTickCheckUseHealthSkillAction));
                }
                else
                {
                    SetTickForward((int)BLBehaveMonsterBrain.ActionType.CheckUseHealthSkill, (Behave.Runtime.TickForward)System.Delegate.CreateDelegate(typeof(Behave.Runtime.TickForward), target, methodTickCheckUseHealthSkillAction));
                }
            }
            if(methodResetCheckUseHealthSkillAction != null)
            {
                if(useResetProperty)
                {
                    SetResetForward((int)BLBehaveMonsterBrain.ActionType.CheckUseHealthSkill, (Behave.Runtime.ResetForwardProperty)System.Delegate.CreateDelegate(typeof(Behave.Runtime.ResetForwardProperty), target, methodResetCheckUseHealthSkillAction));
                }
                else if(useShortReset2)
                {
                    SetResetForward((int)BLBehaveMonsterBrain.ActionType.CheckUseHealthSkill, (Behave.Runtime.ResetForwardShort)System.Delegate.CreateDelegate(typeof(Behave.Runtime.ResetForwardShort), target, methodResetCheckUseHealthSkillAction));
                }
                else
                {
                    SetResetForward((int)BLBehaveMonsterBrain.ActionType.CheckUseHealthSkill, (Behave.Runtime.ResetForward)System.Delegate.CreateDelegate(typeof(Behave.Runtime.ResetForward), target, methodResetCheckUseHealthSkillAction));
                }
            }
        }
        #endregion
        #region Decorator GetAPathTarget
        {
            // The decorator's member names end in Decorator rather than Action. Otherwise the
            // rules are the same, and the delegates are registered under the decorator ID.
            System.Type type = target.GetType();
            System.Reflection.MethodInfo methodInitGetAPathTargetDecorator;
            System.Reflection.MethodInfo methodTickGetAPathTargetDecorator;
            System.Reflection.MethodInfo methodResetGetAPathTargetDecorator;
            System.Reflection.PropertyInfo propertyGetAPathTargetDecorator;
            bool useShortInit3 = false;
            bool useShortTick3 = false;
            bool useShortReset3 = false;
            bool useTickProperty = false;
            bool useResetProperty = false;
            methodInitGetAPathTargetDecorator = type.GetMethod("InitGetAPathTargetDecorator", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Behave.Runtime.Tree), typeof(string), typeof(float), typeof(Behave.Runtime.IAgent), typeof(object)}, null);
            if(methodInitGetAPathTargetDecorator == null || methodInitGetAPathTargetDecorator.ReturnType != typeof(Behave.Runtime.BehaveResult))
            {
                methodInitGetAPathTargetDecorator = null;
            }
            methodTickGetAPathTargetDecorator = type.GetMethod("TickGetAPathTargetDecorator", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Behave.Runtime.Tree), typeof(string), typeof(float), typeof(Behave.Runtime.IAgent), typeof(object)}, null);
            if(methodTickGetAPathTargetDecorator == null || methodTickGetAPathTargetDecorator.ReturnType != typeof(Behave.Runtime.BehaveResult))
            {
                methodTickGetAPathTargetDecorator = null;
            }
            methodResetGetAPathTargetDecorator = type.GetMethod("ResetGetAPathTargetDecorator", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Behave.Runtime.Tree), typeof(string), typeof(float), typeof(Behave.Runtime.IAgent), typeof(object)}, null);
            if(methodResetGetAPathTargetDecorator == null || methodResetGetAPathTargetDecorator.ReturnType != typeof(void))
            {
                methodResetGetAPathTargetDecorator = null;
            }

            if(methodInitGetAPathTargetDecorator == null)
            {
                methodInitGetAPathTargetDecorator = type.GetMethod("InitGetAPathTargetDecorator", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Behave.Runtime.Tree)}, null);
                if(methodInitGetAPathTargetDecorator == null || methodInitGetAPathTargetDecorator.ReturnType != typeof(Behave.Runtime.BehaveResult))
                {
                    methodInitGetAPathTargetDecorator = null;
                }
                useShortInit3 = methodInitGetAPathTargetDecorator != null;
            }
            if(methodTickGetAPathTargetDecorator == null)
            {
                methodTickGetAPathTargetDecorator = type.GetMethod("TickGetAPathTargetDecorator", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Behave.Runtime.Tree)}, null);
                if(methodTickGetAPathTargetDecorator == null || methodTickGetAPathTargetDecorator.ReturnType != typeof(Behave.Runtime.BehaveResult))
                {
                    methodTickGetAPathTargetDecorator = null;
                }
                useShortTick3 = methodTickGetAPathTargetDecorator != null;
            }
            if(methodResetGetAPathTargetDecorator == null)
            {
                methodResetGetAPathTargetDecorator = type.GetMethod("ResetGetAPathTargetDecorator", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new System.Type[] { typeof(Behave.Runtime.Tree)}, null);
                if(methodResetGetAPathTargetDecorator == null || methodResetGetAPathTargetDecorator.ReturnType != typeof(void))
                {
                    methodResetGetAPathTargetDecorator = null;
                }
                useShortReset3 = methodResetGetAPathTargetDecorator != null;
            }

            propertyGetAPathTargetDecorator = type.GetProperty("GetAPathTargetDecorator", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, typeof(Behave.Runtime.BehaveResult), new System.Type[]{}, null);
            if(propertyGetAPathTargetDecorator != null)
            {
                if(methodTickGetAPathTargetDecorator == null)
                {
                    methodTickGetAPathTargetDecorator = propertyGetAPathTargetDecorator.GetGetMethod();
                    useTickProperty = true;
                }
                if(methodResetGetAPathTargetDecorator == null)
                {
                    methodResetGetAPathTargetDecorator = propertyGetAPathTargetDecorator.GetSetMethod();
                    useResetProperty = true;
                }
            }

            if(methodInitGetAPathTargetDecorator != null)
            {
                if(useShortInit3)
                {
                    SetInitForward((int)BLBehaveMonsterBrain.DecoratorType.GetAPathTarget, (Behave.Runtime.TickForwardShort)System.Delegate.CreateDelegate(typeof(Behave.Runtime.TickForwardShort), target, methodInitGetAPathTargetDecorator));
                }
                else
                {
                    SetInitForward((int)BLBehaveMonsterBrain.DecoratorType.GetAPathTarget, (Behave.Runtime.TickForward)System.Delegate.CreateDelegate(typeof(Behave.Runtime.TickForward), target, methodInitGetAPathTargetDecorator));
                }
            }
            if(methodTickGetAPathTargetDecorator != null)
            {
                if(useTickProperty)
                {
                    SetTickForward((int)BLBehaveMonsterBrain.DecoratorType.GetAPathTarget, (Behave.Runtime.TickForwardProperty)System.Delegate.CreateDelegate(typeof(Behave.Runtime.TickForwardProperty), target, methodTickGetAPathTargetDecorator));
                }
                else if(useShortTick3)
                {
                    SetTickForward((int)BLBehaveMonsterBrain.DecoratorType.GetAPathTarget, (Behave.Runtime.TickForwardShort)System.Delegate.CreateDelegate(typeof(Behave.Runtime.TickForwardShort), target, methodTickGetAPathTargetDecorator));
                }
                else
                {
                    SetTickForward((int)BLBehaveMonsterBrain.DecoratorType.GetAPathTarget, (Behave.Runtime.TickForward)System.Delegate.CreateDelegate(typeof(Behave.Runtime.TickForward), target, methodTickGetAPathTargetDecorator));
                }
            }
            if(methodResetGetAPathTargetDecorator != null)
            {
                if(useResetProperty)
                {
                    SetResetForward((int)BLBehaveMonsterBrain.DecoratorType.GetAPathTarget, (Behave.Runtime.ResetForwardProperty)System.Delegate.CreateDelegate(typeof(Behave.Runtime.ResetForwardProperty), target, methodResetGetAPathTargetDecorator));
                }
                else if(useShortReset3)
                {
                    SetResetForward((int)BLBehaveMonsterBrain.DecoratorType.GetAPathTarget, (Behave.Runtime.ResetForwardShort)System.Delegate.CreateDelegate(typeof(Behave.Runtime.ResetForwardShort), target, methodResetGetAPathTargetDecorator));
                }
                else
                {
                    SetResetForward((int)BLBehaveMonsterBrain.DecoratorType.GetAPathTarget, (Behave.Runtime.ResetForward)System.Delegate.CreateDelegate(typeof(Behave.Runtime.ResetForward), target, methodResetGetAPathTargetDecorator));
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Clears every init, tick and reset slot for all three nodes. After this, TickAgent and
    /// ResetAgent fall back to the agent for every ID. It leaves idx0 and the init and rst flags as
    /// they are.
    /// </summary>
    public override void ResetForwards()
    {
        this.ARFSCheckUseHealthSkill = null;
        this.ARFPCheckUseHealthSkill = null;
        this.ARFCheckUseHealthSkill = null;
        this.ATFSCheckUseHealthSkill = null;
        this.ATFPCheckUseHealthSkill = null;
        this.ATFCheckUseHealthSkill = null;
        this.AIFSCheckUseHealthSkill = null;
        this.AIFCheckUseHealthSkill = null;

        this.ARFSMoveToTarget = null;
        this.ARFPMoveToTarget = null;
        this.ARFMoveToTarget = null;
        this.ATFSMoveToTarget = null;
        this.ATFPMoveToTarget = null;
        this.ATFMoveToTarget = null;
        this.AIFSMoveToTarget = null;
        this.AIFMoveToTarget = null;

        this.DRFSGetAPathTarget = null;
        this.DRFPGetAPathTarget = null;
        this.DRFGetAPathTarget = null;
        this.DTFSGetAPathTarget = null;
        this.DTFPGetAPathTarget = null;
        this.DTFGetAPathTarget = null;
        this.DIFSGetAPathTarget = null;
        this.DIFGetAPathTarget = null;
    }

    #region CheckUseHealthSkill
    /// <summary>
    /// Eight slots per node: two init, three tick and three reset, one for each call shape. The
    /// Set...Forward overloads keep at most one non-null slot per role.
    /// </summary>
    private Behave.Runtime.TickForward AIFCheckUseHealthSkill;
    private Behave.Runtime.TickForwardShort AIFSCheckUseHealthSkill;
    private Behave.Runtime.TickForward ATFCheckUseHealthSkill;
    private Behave.Runtime.TickForwardShort ATFSCheckUseHealthSkill;
    private Behave.Runtime.TickForwardProperty ATFPCheckUseHealthSkill;
    private Behave.Runtime.ResetForward ARFCheckUseHealthSkill;
    private Behave.Runtime.ResetForwardShort ARFSCheckUseHealthSkill;
    private Behave.Runtime.ResetForwardProperty ARFPCheckUseHealthSkill;
    #endregion

    #region GetAPathTarget
    /// <summary>
    /// The decorator's slots use the same layout and are dispatched under the decorator ID.
    /// </summary>
    private Behave.Runtime.TickForward DIFGetAPathTarget;
    private Behave.Runtime.TickForwardShort DIFSGetAPathTarget;
    private Behave.Runtime.TickForward DTFGetAPathTarget;
    private Behave.Runtime.TickForwardShort DTFSGetAPathTarget;
    private Behave.Runtime.TickForwardProperty DTFPGetAPathTarget;
    private Behave.Runtime.ResetForward DRFGetAPathTarget;
    private Behave.Runtime.ResetForwardShort DRFSGetAPathTarget;
    private Behave.Runtime.ResetForwardProperty DRFPGetAPathTarget;
    #endregion

    #region MoveToTarget
    private Behave.Runtime.TickForward AIFMoveToTarget;
    private Behave.Runtime.TickForwardShort AIFSMoveToTarget;
    private Behave.Runtime.TickForward ATFMoveToTarget;
    private Behave.Runtime.TickForwardShort ATFSMoveToTarget;
    private Behave.Runtime.TickForwardProperty ATFPMoveToTarget;
    private Behave.Runtime.ResetForward ARFMoveToTarget;
    private Behave.Runtime.ResetForwardShort ARFSMoveToTarget;
    private Behave.Runtime.ResetForwardProperty ARFPMoveToTarget;
    /// <summary>
    /// Index of the selector branch being run: 0 for Tick1, 1 for Tick2. A branch failure advances
    /// it, and only Reset0 sets it back to 0.
    /// </summary>
    private int idx0;
    /// <summary>
    /// Each rst flag is set when its node is ticked and cleared by its reset, so a reset method
    /// does work only once per run. This stops ResetAgent being sent twice when a leaf resets
    /// itself and its parent resets again straight after.
    /// </summary>
    private bool rst0;
    private bool rst1;
    private bool rst2;
    private bool rst3;

    /// <summary>
    /// Root selector over two branches. A failing branch advances idx0 and returns Running, so the
    /// next branch is tried on the following tick. Example: on tick 1 Tick1 fails, idx0 becomes 1
    /// and Running is returned; on tick 2 Tick2 fails, idx0 becomes 2, Reset0 runs and the tree
    /// returns Failure. Success from either branch resets the selector and returns Success.
    /// </summary>
    private Behave.Runtime.BehaveResult Tick0(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        // Set before any child runs, so any later Reset0 also reaches the children.
        rst0 = true;
        Behave.Runtime.BehaveResult result;
        switch(idx0)
        {
            case 0:
                result = this.Tick1(agent, sender, data);
                break;
            case 1:
                result = this.Tick2(agent, sender, data);
                break;
            // An out-of-range index resets the selector, which puts idx0 back to 0, and fails this
            // tick.
            default:
                Reset0(agent, sender, data);
                return Behave.Runtime.BehaveResult.Failure;
        }
        switch(result)
        {
            case Behave.Runtime.BehaveResult.Failure:
                idx0++;
                // 2 is the number of branches; reaching it means every branch failed.
                if(idx0 >= 2)
                {
                    Reset0(agent, sender, data);
                    return Behave.Runtime.BehaveResult.Failure;
                }
                return Behave.Runtime.BehaveResult.Running;
            case Behave.Runtime.BehaveResult.Success:
                Reset0(agent, sender, data);
                return Behave.Runtime.BehaveResult.Success;
        }

        // Running from a child is passed up with idx0 unchanged, so the same branch resumes on the
        // next tick.
        return Behave.Runtime.BehaveResult.Running;
    }

    /// <summary>
    /// Rewinds idx0 and resets both branches. A branch that was never ticked costs nothing here,
    /// since each of its reset methods returns early while its own flag is clear.
    /// </summary>
    private void Reset0(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        if(!rst0)
        {
            return;
        }
        idx0 = 0;
        Reset1(agent, sender, data);
        Reset2(agent, sender, data);
        rst0 = false;
    }

    /// <summary>
    /// Leaf for action ID 7, dispatched through the sender, so the sender's forwards or agent
    /// handle it. init1 is true on the first tick and after a reset, and goes false after a Running
    /// result. The init handler therefore runs once per run of the action.
    /// </summary>
    private Behave.Runtime.BehaveResult Tick1(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        rst1 = true;
        Behave.Runtime.BehaveResult result;
        result = sender.TickAgent(agent, 7, init1, sender, "", 0f, data);
        // Recorded after the call, so a handler that reads LastTickedAction during the call sees
        // the previous value.
        sender.LastTickedAction = 7;

        // Success or Failure leave init1 true, and Reset1 sets it true again just after. Only a
        // Running result makes the next call a non-init one.
        init1 = result != Behave.Runtime.BehaveResult.Running;
        if(result == Behave.Runtime.BehaveResult.Success)
        {
            Reset1(agent, sender, data);
            return Behave.Runtime.BehaveResult.Success;
        }
        else if(result == Behave.Runtime.BehaveResult.Failure)
        {
            Reset1(agent, sender, data);
            return Behave.Runtime.BehaveResult.Failure;
        }
        return Behave.Runtime.BehaveResult.Running;
    }

    /// <summary>
    /// Re-arms init1 and resets ID 7 through the sender. It is skipped when the leaf has not been
    /// ticked since its last reset.
    /// </summary>
    private void Reset1(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        if(!rst1)
        {
            return;
        }
        init1 = true;
        sender.ResetAgent(agent, 7, sender, "", 0f, data);
        rst1 = false;
    }

    /// <summary>
    /// Decorator ID 13 guarding action ID 2, which is run by Tick3. The decorator is ticked every
    /// time. On Success the child runs, and a child Success or Failure ends the branch with that
    /// result. On Failure the branch resets and reports Success, so the selector ends the whole
    /// tree with Success. On Running the child still runs, and a finished child is reset while the
    /// branch keeps returning Running.
    /// </summary>
    private Behave.Runtime.BehaveResult Tick2(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        rst2 = true;
        Behave.Runtime.BehaveResult result;
        // init2 is passed as true until this branch has returned Running once, and again after
        // each Reset2.
        result = sender.TickAgent(agent, 13, init2, sender, "", 0f, data);
        sender.LastTickedDecorator = 13;

        switch(result)
        {
            case Behave.Runtime.BehaveResult.Success:
                switch(Tick3(agent, sender, data))
                {
                    case Behave.Runtime.BehaveResult.Success:
                        Reset2(agent, sender, data);
                        return Behave.Runtime.BehaveResult.Success;
                    case Behave.Runtime.BehaveResult.Failure:
                        Reset2(agent, sender, data);
                        return Behave.Runtime.BehaveResult.Failure;
                }
                // The child is still running, so the branch stays alive and the decorator is
                // ticked without init next time.
                init2 = false;
                return Behave.Runtime.BehaveResult.Running;
            // A failing decorator resets both itself and its child, then ends the branch as
            // Success.
            case Behave.Runtime.BehaveResult.Failure:
                Reset2(agent, sender, data);
                return Behave.Runtime.BehaveResult.Success;
        }
        // Reached when the decorator returns Running. The child is ticked anyway, and if it
        // finishes only the child is reset, so it restarts with init on the next tick while the
        // decorator carries on.
        switch(Tick3(agent, sender, data))
        {
            case Behave.Runtime.BehaveResult.Success:
            case Behave.Runtime.BehaveResult.Failure:
                // Tick3 has already reset itself on Success or Failure. This call finds rst3 clear
                // and does nothing.
                Reset3(agent, sender, data);
                break;
        }
        init2 = false;
        return Behave.Runtime.BehaveResult.Running;
    }

    /// <summary>
    /// Resets the decorator ID through the sender and then its child, and re-arms init2 so the
    /// decorator's next tick is an init call.
    /// </summary>
    private void Reset2(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        if(!rst2)
        {
            return;
        }
        init2 = true;
        sender.ResetAgent(agent, 13, sender, "", 0f, data);
        Reset3(agent, sender, data);
        rst2 = false;
    }

    /// <summary>
    /// Leaf for action ID 2, reached only from Tick2. It follows the same init and reset pattern as
    /// Tick1.
    /// </summary>
    private Behave.Runtime.BehaveResult Tick3(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        rst3 = true;
        Behave.Runtime.BehaveResult result;
        result = sender.TickAgent(agent, 2, init3, sender, "", 0f, data);
        sender.LastTickedAction = 2;

        init3 = result != Behave.Runtime.BehaveResult.Running;
        if(result == Behave.Runtime.BehaveResult.Success)
        {
            Reset3(agent, sender, data);
            return Behave.Runtime.BehaveResult.Success;
        }
        else if(result == Behave.Runtime.BehaveResult.Failure)
        {
            Reset3(agent, sender, data);
            return Behave.Runtime.BehaveResult.Failure;
        }
        return Behave.Runtime.BehaveResult.Running;
    }

    /// <summary>
    /// Sends ResetAgent for ID 2 only if Tick3 has run since the last reset, and re-arms init3 so
    /// the next tick is an init call.
    /// </summary>
    private void Reset3(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        if(!rst3)
        {
            return;
        }
        init3 = true;
        sender.ResetAgent(agent, 2, sender, "", 0f, data);
        rst3 = false;
    }
    #endregion
}
