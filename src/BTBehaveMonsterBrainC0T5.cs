/*
 * Runs a fixed behaviour tree with one root node that ticks two branches side by side on every
 * Tick: an action with ID 9, and a decorator with ID 14 that guards an action with ID 4. The
 * leaves do no work themselves. They call TickAgent and ResetAgent on the sender tree, which pick
 * a delegate by ID, or fall back to agent.Tick and agent.Reset when no delegate is set. Delegates
 * come from the SetInitForward, SetTickForward and SetResetForward overloads, or from
 * ReflectForwards, which the agent constructor calls to bind the agent's matching public methods
 * or properties. A node's work can span many Tick calls: the init, rst and comp fields carry its
 * progress between calls until it returns Success or Failure, and then its Reset method restores
 * them.
 */
using System;
using Behave.Runtime;

public class BTBehaveMonsterBrainC0T5 : Tree
{
    /// <summary>
    /// Holds Resources.Time as captured at the start of the latest Tick, and is read back through
    /// LastTickTime.
    /// </summary>
    private float lastTickTime;

    /// <summary>
    /// Holds whichever ID was written last through the LastTickedAction or LastTickedDecorator
    /// setter, because both setters overwrite it.
    /// </summary>
    private int lastTicked;

    /// <summary>
    /// Copied from the sender's ActiveContext on each Tick and set back to Unknown by Reset.
    /// </summary>
    private BLBehaveMonsterBrain.ContextType activeContext;

    /// <summary>
    /// Holds the init flag of the most recent TickAgent call, read back through TickInit.
    /// </summary>
    private bool m_Init;

    private int activeComponent = -1;

    /// <summary>
    /// Holds the ID being dispatched while TickAgent or ResetAgent runs; each of their return paths
    /// sets it back to -1.
    /// </summary>
    private int activeID = -1;

    /// <summary>
    /// Stays Unknown until a leaf writes it through the sender's LastTickedAction, and Reset puts
    /// it back to Unknown.
    /// </summary>
    private BLBehaveMonsterBrain.ActionType lastTickedAction = BLBehaveMonsterBrain.ActionType.Unknown;

    private BLBehaveMonsterBrain.DecoratorType lastTickedDecorator = BLBehaveMonsterBrain.DecoratorType.Unknown;

    /// <summary>
    /// When true, the next tick of the ID 4 action passes init=true, so its init delegate runs
    /// first. It is false only while that action keeps returning Running, and Reset0 sets it back
    /// to true.
    /// </summary>
    private bool init0 = true;

    /// <summary>
    /// Same role as init0, for the ID 9 action ticked by Tick1.
    /// </summary>
    private bool init1 = true;

    /// <summary>
    /// Same role as init0, for the ID 14 decorator ticked by Tick3. It is cleared only when Tick3
    /// returns Running, and Reset3 sets it back to true.
    /// </summary>
    private bool init3 = true;

    /// <summary>
    /// Delegate slots for ID 4, used by TickAgent and ResetAgent. Assigning a non-null delegate to
    /// one tick slot or one reset slot clears the other slots of that kind, so at most one of each
    /// kind is set after such an assignment.
    /// </summary>
    private TickForward AIFFollowAndAttackTarget;

    private TickForwardShort AIFSFollowAndAttackTarget;

    private TickForward ATFFollowAndAttackTarget;

    private TickForwardShort ATFSFollowAndAttackTarget;

    private TickForwardProperty ATFPFollowAndAttackTarget;

    private ResetForward ARFFollowAndAttackTarget;

    private ResetForwardShort ARFSFollowAndAttackTarget;

    private ResetForwardProperty ARFPFollowAndAttackTarget;

    /// <summary>
    /// Delegate slots for ID 9. They follow the same one-per-kind rule as the ID 4 slots above.
    /// </summary>
    private TickForward AIFCheckHPAndAttack;

    private TickForwardShort AIFSCheckHPAndAttack;

    private TickForward ATFCheckHPAndAttack;

    private TickForwardShort ATFSCheckHPAndAttack;

    private TickForwardProperty ATFPCheckHPAndAttack;

    private ResetForward ARFCheckHPAndAttack;

    private ResetForwardShort ARFSCheckHPAndAttack;

    private ResetForwardProperty ARFPCheckHPAndAttack;

    /// <summary>
    /// Delegate slots for the ID 14 decorator. They follow the same one-per-kind rule as the ID 4
    /// slots.
    /// </summary>
    private TickForward DIFSelectATarget;

    private TickForwardShort DIFSSelectATarget;

    private TickForward DTFSelectATarget;

    private TickForwardShort DTFSSelectATarget;

    private TickForwardProperty DTFPSelectATarget;

    private ResetForward DRFSelectATarget;

    private ResetForwardShort DRFSSelectATarget;

    private ResetForwardProperty DRFPSelectATarget;

    /// <summary>
    /// Set when Tick0 runs and cleared by Reset0. Reset0 does nothing while it is false, so
    /// ResetAgent for ID 4 is sent only to a node that has ticked since its last reset.
    /// </summary>
    private bool rst0;

    /// <summary>
    /// Same guard as rst0, for the ID 9 action and Reset1.
    /// </summary>
    private bool rst1;

    /// <summary>
    /// Marks that the ID 9 branch of the root has already succeeded. Later passes of Tick2 skip
    /// that branch until Reset2 clears this flag.
    /// </summary>
    private bool comp2_0;

    /// <summary>
    /// Marks that the decorator branch of the root has already succeeded, with the same skipping
    /// rule as comp2_0.
    /// </summary>
    private bool comp2_1;

    /// <summary>
    /// Guard for Reset2, set whenever the root node is ticked.
    /// </summary>
    private bool rst2;

    /// <summary>
    /// Guard for Reset3, set whenever the decorator branch is ticked.
    /// </summary>
    private bool rst3;

    public override int ActiveContext
    {
        get
        {
            return (int)this.activeContext;
        }
    }

    public override float Frequency
    {
        get
        {
            return 1f;
        }
    }

    public override int ActiveID
    {
        get
        {
            return this.activeID;
        }
    }

    public override int LastTicked
    {
        get
        {
            return this.lastTicked;
        }
    }

    /// <summary>
    /// The getter returns only the action part. The setter also copies the value into lastTicked,
    /// so LastTicked reports the action after this assignment.
    /// </summary>
    public override int LastTickedAction
    {
        get
        {
            return (int)this.lastTickedAction;
        }
        set
        {
            this.lastTickedAction = (BLBehaveMonsterBrain.ActionType)value;
            this.lastTicked = (int)this.lastTickedAction;
        }
    }

    /// <summary>
    /// Mirrors LastTickedAction for decorators. Both setters write lastTicked, so it reports
    /// whichever of the two was assigned last.
    /// </summary>
    public override int LastTickedDecorator
    {
        get
        {
            return (int)this.lastTickedDecorator;
        }
        set
        {
            this.lastTickedDecorator = (BLBehaveMonsterBrain.DecoratorType)value;
            this.lastTicked = (int)this.lastTickedDecorator;
        }
    }

    public override float LastTickTime
    {
        get
        {
            return this.lastTickTime;
        }
    }

    /// <summary>
    /// Fixed tree name, which ToString also returns.
    /// </summary>
    public override string Name
    {
        get
        {
            return "SkeletonWorld.CallForHelpAndAttack";
        }
    }

    public override string ToString()
    {
        return this.Name;
    }

    public override int ActiveComponent
    {
        get
        {
            return this.activeComponent;
        }
    }

    public override bool TickInit
    {
        get
        {
            return this.m_Init;
        }
    }

    public override int DataSize
    {
        get
        {
            return 62;
        }
    }

    /// <summary>
    /// This tree exposes no debug data: the flag below and the three asset and reference-tree
    /// properties after it return constant false or null.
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
    /// Runs Core.Init before the base Init(agent). When reflectAgent is true, ReflectForwards then
    /// binds matching public members of the agent. A non-null forward set by hand later replaces
    /// the reflected one of the same kind for that ID, because each setter clears the other slots
    /// of its kind.
    /// </summary>
    internal BTBehaveMonsterBrainC0T5(IAgent agent, bool reflectAgent)
    {
        Core.Init();
        this.Init(agent);
        if (reflectAgent)
        {
            this.ReflectForwards(agent);
        }
    }

    /// <summary>
    /// Shorthand that always reflects the agent's members.
    /// </summary>
    internal BTBehaveMonsterBrainC0T5(IAgent agent) : this(agent, true)
    {
    }

    /// <summary>
    /// Only Core.Init runs here. Init and delegate wiring are left to whoever creates the tree this
    /// way.
    /// </summary>
    internal BTBehaveMonsterBrainC0T5()
    {
        Core.Init();
    }

    /// <summary>
    /// Entry point for one pass. It records the sender's context and the current time, then runs
    /// the root node. The full Reset runs only when this tree is its own sender and the pass ended
    /// with Success or Failure. Tick2 has already reset the node fields by then, so Reset2 returns
    /// at once; what Reset adds is clearing the last-ticked and context fields. A tree ticked with
    /// another sender keeps those fields.
    /// </summary>
    public override BehaveResult Tick(IAgent agent, Tree sender, object data)
    {
        this.activeContext = (BLBehaveMonsterBrain.ContextType)sender.ActiveContext;
        this.lastTickTime = Resources.Time;
        BehaveResult result = this.Tick2(agent, sender, data);
        if (result != BehaveResult.Running && sender == this)
        {
            this.Reset(agent, sender, data);
        }
        return result;
    }

    /// <summary>
    /// Clears the last-ticked values and the context, then resets the root. Reset2 skips its
    /// children when the root has not been ticked since its last reset.
    /// </summary>
    public override void Reset(IAgent agent, Tree sender, object data)
    {
        this.lastTickedAction = BLBehaveMonsterBrain.ActionType.Unknown;
        this.lastTickedDecorator = BLBehaveMonsterBrain.DecoratorType.Unknown;
        this.activeContext = BLBehaveMonsterBrain.ContextType.Unknown;
        this.Reset2(agent, sender, data);
    }

    /// <summary>
    /// Dispatches one leaf tick by ID. For IDs 4, 9 and 14, the init step runs first on an init
    /// pass. The first tick delegate found, in the order full, short, property, then decides the
    /// result. If no tick delegate is set for the ID, or the ID is unknown, agent.Tick(sender,
    /// init) decides it instead, and an init delegate may still have run before that fallback.
    /// </summary>
    public override BehaveResult TickAgent(IAgent agent, int id, bool init, Tree sender, string stringParameter, float floatParameter, object data)
    {
        this.activeID = id;
        this.m_Init = init;
        switch (id)
        {
            case 4:
                {
                    BehaveResult result;
                    // The init delegate can only veto. A Failure result returns Failure at once
                    // and no tick delegate runs. Any other result is ignored and ticking
                    // continues. The full init delegate takes precedence, and the short one runs
                    // only when the full one is null.
                    if (init)
                    {
                        if (this.AIFFollowAndAttackTarget != null)
                        {
                            if (this.AIFFollowAndAttackTarget(sender, stringParameter, floatParameter, agent, data) == BehaveResult.Failure)
                            {
                                this.activeID = -1;
                                return BehaveResult.Failure;
                            }
                        }
                        else if (this.AIFSFollowAndAttackTarget != null && this.AIFSFollowAndAttackTarget(sender) == BehaveResult.Failure)
                        {
                            this.activeID = -1;
                            return BehaveResult.Failure;
                        }
                    }
                    // Tick delegates are tried in the order full, short, property; the property
                    // form takes no arguments. The setters clear the other variants whenever a
                    // non-null one is stored, so usually only one is present.
                    if (this.ATFFollowAndAttackTarget != null)
                    {
                        result = this.ATFFollowAndAttackTarget(sender, stringParameter, floatParameter, agent, data);
                        this.activeID = -1;
                        return result;
                    }
                    if (this.ATFSFollowAndAttackTarget != null)
                    {
                        result = this.ATFSFollowAndAttackTarget(sender);
                        this.activeID = -1;
                        return result;
                    }
                    if (this.ATFPFollowAndAttackTarget != null)
                    {
                        result = this.ATFPFollowAndAttackTarget();
                        this.activeID = -1;
                        return result;
                    }
                    break;
                }
            // Same init-then-tick sequence for the ID 9 action.
            case 9:
                {
                    BehaveResult result;
                    if (init)
                    {
                        if (this.AIFCheckHPAndAttack != null)
                        {
                            if (this.AIFCheckHPAndAttack(sender, stringParameter, floatParameter, agent, data) == BehaveResult.Failure)
                            {
                                this.activeID = -1;
                                return BehaveResult.Failure;
                            }
                        }
                        else if (this.AIFSCheckHPAndAttack != null && this.AIFSCheckHPAndAttack(sender) == BehaveResult.Failure)
                        {
                            this.activeID = -1;
                            return BehaveResult.Failure;
                        }
                    }
                    if (this.ATFCheckHPAndAttack != null)
                    {
                        result = this.ATFCheckHPAndAttack(sender, stringParameter, floatParameter, agent, data);
                        this.activeID = -1;
                        return result;
                    }
                    if (this.ATFSCheckHPAndAttack != null)
                    {
                        result = this.ATFSCheckHPAndAttack(sender);
                        this.activeID = -1;
                        return result;
                    }
                    if (this.ATFPCheckHPAndAttack != null)
                    {
                        result = this.ATFPCheckHPAndAttack();
                        this.activeID = -1;
                        return result;
                    }
                    break;
                }
            // Same init-then-tick sequence for the ID 14 decorator.
            case 14:
                {
                    BehaveResult result;
                    if (init)
                    {
                        if (this.DIFSelectATarget != null)
                        {
                            if (this.DIFSelectATarget(sender, stringParameter, floatParameter, agent, data) == BehaveResult.Failure)
                            {
                                this.activeID = -1;
                                return BehaveResult.Failure;
                            }
                        }
                        else if (this.DIFSSelectATarget != null && this.DIFSSelectATarget(sender) == BehaveResult.Failure)
                        {
                            this.activeID = -1;
                            return BehaveResult.Failure;
                        }
                    }
                    if (this.DTFSelectATarget != null)
                    {
                        result = this.DTFSelectATarget(sender, stringParameter, floatParameter, agent, data);
                        this.activeID = -1;
                        return result;
                    }
                    if (this.DTFSSelectATarget != null)
                    {
                        result = this.DTFSSelectATarget(sender);
                        this.activeID = -1;
                        return result;
                    }
                    if (this.DTFPSelectATarget != null)
                    {
                        result = this.DTFPSelectATarget();
                        this.activeID = -1;
                        return result;
                    }
                    break;
                }
        }
        // Reached for unknown IDs, or for a known ID with no tick delegate. The agent's own Tick
        // gets the same init flag that was passed in.
        BehaveResult defaultResult = agent.Tick(sender, init);
        this.activeID = -1;
        return defaultResult;
    }

    /// <summary>
    /// Dispatches a leaf reset by ID. The reset delegates are tried in the order full, short,
    /// property. The property form is called with BehaveResult.Success; when it was bound by
    /// ReflectForwards, that value goes to the property's setter. With no delegate for the ID,
    /// agent.Reset(sender) runs.
    /// </summary>
    public override void ResetAgent(IAgent agent, int id, Tree sender, string stringParameter, float floatParameter, object data)
    {
        this.activeID = id;
        switch (id)
        {
            case 4:
                if (this.ARFFollowAndAttackTarget != null)
                {
                    this.ARFFollowAndAttackTarget(sender, stringParameter, floatParameter, agent, data);
                    this.activeID = -1;
                    return;
                }
                if (this.ARFSFollowAndAttackTarget != null)
                {
                    this.ARFSFollowAndAttackTarget(sender);
                    this.activeID = -1;
                    return;
                }
                if (this.ARFPFollowAndAttackTarget != null)
                {
                    this.ARFPFollowAndAttackTarget(BehaveResult.Success);
                    this.activeID = -1;
                    return;
                }
                break;
            case 9:
                if (this.ARFCheckHPAndAttack != null)
                {
                    this.ARFCheckHPAndAttack(sender, stringParameter, floatParameter, agent, data);
                    this.activeID = -1;
                    return;
                }
                if (this.ARFSCheckHPAndAttack != null)
                {
                    this.ARFSCheckHPAndAttack(sender);
                    this.activeID = -1;
                    return;
                }
                if (this.ARFPCheckHPAndAttack != null)
                {
                    this.ARFPCheckHPAndAttack(BehaveResult.Success);
                    this.activeID = -1;
                    return;
                }
                break;
            case 14:
                if (this.DRFSelectATarget != null)
                {
                    this.DRFSelectATarget(sender, stringParameter, floatParameter, agent, data);
                    this.activeID = -1;
                    return;
                }
                if (this.DRFSSelectATarget != null)
                {
                    this.DRFSSelectATarget(sender);
                    this.activeID = -1;
                    return;
                }
                if (this.DRFPSelectATarget != null)
                {
                    this.DRFPSelectATarget(BehaveResult.Success);
                    this.activeID = -1;
                    return;
                }
                break;
        }
        // Fallback for unknown IDs and for IDs with no reset delegate.
        agent.Reset(sender);
        this.activeID = -1;
    }

    /// <summary>
    /// Stores a full-signature init delegate for ID 4, 9 or 14. A non-null value clears the short
    /// init slot for that ID, so TickAgent never sees both. Storing null clears only this slot, so
    /// a short init already registered stays active.
    /// </summary>
    public override void SetInitForward(int id, TickForward init)
    {
        switch (id)
        {
            case 4:
                this.AIFFollowAndAttackTarget = init;
                if (init != null)
                {
                    this.AIFSFollowAndAttackTarget = null;
                    return;
                }
                break;
            case 9:
                this.AIFCheckHPAndAttack = init;
                if (init != null)
                {
                    this.AIFSCheckHPAndAttack = null;
                    return;
                }
                break;
            case 14:
                this.DIFSelectATarget = init;
                if (init != null)
                {
                    this.DIFSSelectATarget = null;
                    return;
                }
                break;
            // Only IDs 4, 9 and 14 have slots in this tree. Any other ID is only logged, and the
            // message includes what BLBehaveMonsterBrain.IsAction and IsDecorator return for it.
            default:
                Resources.LogError("Unable to register init forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Stores a full-signature tick delegate. A non-null value clears the short and property tick
    /// slots for the same ID; the two separate null checks act as one. A null value leaves those
    /// other slots as they were, so TickAgent falls through to them.
    /// </summary>
    public override void SetTickForward(int id, TickForward tick)
    {
        switch (id)
        {
            case 4:
                this.ATFFollowAndAttackTarget = tick;
                if (tick != null)
                {
                    this.ATFSFollowAndAttackTarget = null;
                }
                if (tick != null)
                {
                    this.ATFPFollowAndAttackTarget = null;
                    return;
                }
                break;
            case 9:
                this.ATFCheckHPAndAttack = tick;
                if (tick != null)
                {
                    this.ATFSCheckHPAndAttack = null;
                }
                if (tick != null)
                {
                    this.ATFPCheckHPAndAttack = null;
                    return;
                }
                break;
            case 14:
                this.DTFSelectATarget = tick;
                if (tick != null)
                {
                    this.DTFSSelectATarget = null;
                }
                if (tick != null)
                {
                    this.DTFPSelectATarget = null;
                    return;
                }
                break;
            default:
                Resources.LogError("Unable to register tick forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Stores a full-signature reset delegate, with the same clearing rule as SetTickForward: a
    /// non-null value empties the short and property reset slots, and a null value empties only
    /// this slot.
    /// </summary>
    public override void SetResetForward(int id, ResetForward reset)
    {
        switch (id)
        {
            case 4:
                this.ARFFollowAndAttackTarget = reset;
                if (reset != null)
                {
                    this.ARFSFollowAndAttackTarget = null;
                }
                if (reset != null)
                {
                    this.ARFPFollowAndAttackTarget = null;
                    return;
                }
                break;
            case 9:
                this.ARFCheckHPAndAttack = reset;
                if (reset != null)
                {
                    this.ARFSCheckHPAndAttack = null;
                }
                if (reset != null)
                {
                    this.ARFPCheckHPAndAttack = null;
                    return;
                }
                break;
            case 14:
                this.DRFSelectATarget = reset;
                if (reset != null)
                {
                    this.DRFSSelectATarget = null;
                }
                if (reset != null)
                {
                    this.DRFPSelectATarget = null;
                    return;
                }
                break;
            default:
                Resources.LogError("Unable to register reset forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Short-form counterpart of the init setter above. A non-null value clears the full-signature
    /// init slot for the same ID.
    /// </summary>
    public override void SetInitForward(int id, TickForwardShort init)
    {
        switch (id)
        {
            case 4:
                this.AIFSFollowAndAttackTarget = init;
                if (init != null)
                {
                    this.AIFFollowAndAttackTarget = null;
                    return;
                }
                break;
            case 9:
                this.AIFSCheckHPAndAttack = init;
                if (init != null)
                {
                    this.AIFCheckHPAndAttack = null;
                    return;
                }
                break;
            case 14:
                this.DIFSSelectATarget = init;
                if (init != null)
                {
                    this.DIFSelectATarget = null;
                    return;
                }
                break;
            default:
                Resources.LogError("Unable to register init forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Short-form tick setter. A non-null value clears the full and property tick slots for the ID.
    /// </summary>
    public override void SetTickForward(int id, TickForwardShort tick)
    {
        switch (id)
        {
            case 4:
                this.ATFSFollowAndAttackTarget = tick;
                if (tick != null)
                {
                    this.ATFFollowAndAttackTarget = null;
                }
                if (tick != null)
                {
                    this.ATFPFollowAndAttackTarget = null;
                    return;
                }
                break;
            case 9:
                this.ATFSCheckHPAndAttack = tick;
                if (tick != null)
                {
                    this.ATFCheckHPAndAttack = null;
                }
                if (tick != null)
                {
                    this.ATFPCheckHPAndAttack = null;
                    return;
                }
                break;
            case 14:
                this.DTFSSelectATarget = tick;
                if (tick != null)
                {
                    this.DTFSelectATarget = null;
                }
                if (tick != null)
                {
                    this.DTFPSelectATarget = null;
                    return;
                }
                break;
            default:
                Resources.LogError("Unable to register tick forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Short-form reset setter. A non-null value clears the full and property reset slots for the
    /// ID.
    /// </summary>
    public override void SetResetForward(int id, ResetForwardShort reset)
    {
        switch (id)
        {
            case 4:
                this.ARFSFollowAndAttackTarget = reset;
                if (reset != null)
                {
                    this.ARFFollowAndAttackTarget = null;
                }
                if (reset != null)
                {
                    this.ARFPFollowAndAttackTarget = null;
                    return;
                }
                break;
            case 9:
                this.ARFSCheckHPAndAttack = reset;
                if (reset != null)
                {
                    this.ARFCheckHPAndAttack = null;
                }
                if (reset != null)
                {
                    this.ARFPCheckHPAndAttack = null;
                    return;
                }
                break;
            case 14:
                this.DRFSSelectATarget = reset;
                if (reset != null)
                {
                    this.DRFSelectATarget = null;
                }
                if (reset != null)
                {
                    this.DRFPSelectATarget = null;
                    return;
                }
                break;
            default:
                Resources.LogError("Unable to register reset forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Property-form tick setter. A non-null value clears the full and short tick slots, so
    /// TickAgent calls this parameterless delegate.
    /// </summary>
    public override void SetTickForward(int id, TickForwardProperty tick)
    {
        switch (id)
        {
            case 4:
                this.ATFPFollowAndAttackTarget = tick;
                if (tick != null)
                {
                    this.ATFFollowAndAttackTarget = null;
                }
                if (tick != null)
                {
                    this.ATFSFollowAndAttackTarget = null;
                    return;
                }
                break;
            case 9:
                this.ATFPCheckHPAndAttack = tick;
                if (tick != null)
                {
                    this.ATFCheckHPAndAttack = null;
                }
                if (tick != null)
                {
                    this.ATFSCheckHPAndAttack = null;
                    return;
                }
                break;
            case 14:
                this.DTFPSelectATarget = tick;
                if (tick != null)
                {
                    this.DTFSelectATarget = null;
                }
                if (tick != null)
                {
                    this.DTFSSelectATarget = null;
                    return;
                }
                break;
            default:
                Resources.LogError("Unable to register tick forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Property-form reset setter. A non-null value clears the full and short reset slots, and
    /// ResetAgent will call it with BehaveResult.Success.
    /// </summary>
    public override void SetResetForward(int id, ResetForwardProperty reset)
    {
        switch (id)
        {
            case 4:
                this.ARFPFollowAndAttackTarget = reset;
                if (reset != null)
                {
                    this.ARFFollowAndAttackTarget = null;
                }
                if (reset != null)
                {
                    this.ARFSFollowAndAttackTarget = null;
                    return;
                }
                break;
            case 9:
                this.ARFPCheckHPAndAttack = reset;
                if (reset != null)
                {
                    this.ARFCheckHPAndAttack = null;
                }
                if (reset != null)
                {
                    this.ARFSCheckHPAndAttack = null;
                    return;
                }
                break;
            case 14:
                this.DRFPSelectATarget = reset;
                if (reset != null)
                {
                    this.DRFSelectATarget = null;
                }
                if (reset != null)
                {
                    this.DRFSSelectATarget = null;
                    return;
                }
                break;
            default:
                Resources.LogError("Unable to register reset forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Binds public instance members of the target's runtime type to the three IDs, by name. For
    /// each ID, a method with parameters (Tree, string, float, IAgent, object) is preferred. Next
    /// comes a Tree-only overload, and last a BehaveResult property whose getter serves as tick and
    /// setter as reset. Init has no property form. A null target binds nothing.
    /// </summary>
    public override void ReflectForwards(object target)
    {
        if (target != null)
        {
            Type type = target.GetType();
            System.Reflection.MethodInfo init;
            System.Reflection.MethodInfo tick;
            System.Reflection.MethodInfo reset;
            System.Reflection.PropertyInfo property;
            bool isInitShort = false;
            bool isTickShort = false;
            bool isResetShort = false;
            bool isTickProperty = false;
            bool isResetProperty = false;
            // Full-signature lookup for the ID 4 init method.
            init = type.GetMethod("InitFollowAndAttackTargetAction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new Type[]
			{
				typeof(Tree),
				typeof(string),
				typeof(float),
				typeof(IAgent),
				typeof(object)
			}, null);
            // A method with the right name and parameters but another return type could not be
            // bound to the delegate type, so it is dropped here and the next lookup is tried.
            if (init != null && init.ReturnType != typeof(BehaveResult))
            {
                init = null;
            }
            tick = type.GetMethod("TickFollowAndAttackTargetAction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new Type[]
			{
				typeof(Tree),
				typeof(string),
				typeof(float),
				typeof(IAgent),
				typeof(object)
			}, null);
            if (tick != null && tick.ReturnType != typeof(BehaveResult))
            {
                tick = null;
            }
            reset = type.GetMethod("ResetFollowAndAttackTargetAction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new Type[]
			{
				typeof(Tree),
				typeof(string),
				typeof(float),
				typeof(IAgent),
				typeof(object)
			}, null);
            // Reset methods must return void to match the reset delegate types.
            if (reset != null && reset.ReturnType != typeof(void))
            {
                reset = null;
            }
            // The isShort flags record that the Tree-only overload was the one found, so the
            // matching short delegate type is created below.
            if (init == null)
            {
                init = type.GetMethod("InitFollowAndAttackTargetAction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new Type[]
				{
					typeof(Tree)
				}, null);
                if (init != null && init.ReturnType != typeof(BehaveResult))
                {
                    init = null;
                }
                // Example: if only InitFollowAndAttackTargetAction(Tree) exists, the full lookup
                // gave null, this lookup finds the Tree-only method, and isInitShort becomes true,
                // so a TickForwardShort is created for ID 4.
                isInitShort = (init != null);
            }
            if (tick == null)
            {
                tick = type.GetMethod("TickFollowAndAttackTargetAction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new Type[]
				{
					typeof(Tree)
				}, null);
                if (tick != null && tick.ReturnType != typeof(BehaveResult))
                {
                    tick = null;
                }
                isTickShort = (tick != null);
            }
            if (reset == null)
            {
                reset = type.GetMethod("ResetFollowAndAttackTargetAction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new Type[]
				{
					typeof(Tree)
				}, null);
                if (reset != null && reset.ReturnType != typeof(void))
                {
                    reset = null;
                }
                isResetShort = (reset != null);
            }
            // The property name drops the Init, Tick and Reset prefixes. It must be of type
            // BehaveResult and take no index parameters. It fills tick or reset only when the
            // method lookups found nothing for that role.
            property = type.GetProperty("FollowAndAttackTargetAction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, typeof(BehaveResult), new Type[0], null);
            if (property != null)
            {
                if (tick == null)
                {
                    // GetGetMethod returns null when the property has no public getter. tick then
                    // stays null and nothing is registered for ID 4, even though isTickProperty
                    // was set.
                    tick = property.GetGetMethod();
                    isTickProperty = true;
                }
                if (reset == null)
                {
                    // Likewise GetSetMethod gives null for a property without a public setter, and
                    // no reset is registered from it.
                    reset = property.GetSetMethod();
                    isResetProperty = true;
                }
            }
            // The flags decide which delegate type is created, and CreateDelegate binds the method
            // to this target instance. Registering through the setters also clears any other slot
            // of the same kind for the ID.
            if (init != null)
            {
                if (isInitShort)
                {
                    this.SetInitForward(4, (TickForwardShort)Delegate.CreateDelegate(typeof(TickForwardShort), target, init));
                }
                else
                {
                    this.SetInitForward(4, (TickForward)Delegate.CreateDelegate(typeof(TickForward), target, init));
                }
            }
            if (tick != null)
            {
                if (isTickProperty)
                {
                    this.SetTickForward(4, (TickForwardProperty)Delegate.CreateDelegate(typeof(TickForwardProperty), target, tick));
                }
                else if (isTickShort)
                {
                    this.SetTickForward(4, (TickForwardShort)Delegate.CreateDelegate(typeof(TickForwardShort), target, tick));
                }
                else
                {
                    this.SetTickForward(4, (TickForward)Delegate.CreateDelegate(typeof(TickForward), target, tick));
                }
            }
            if (reset != null)
            {
                if (isResetProperty)
                {
                    this.SetResetForward(4, (ResetForwardProperty)Delegate.CreateDelegate(typeof(ResetForwardProperty), target, reset));
                }
                else if (isResetShort)
                {
                    this.SetResetForward(4, (ResetForwardShort)Delegate.CreateDelegate(typeof(ResetForwardShort), target, reset));
                }
                else
                {
                    this.SetResetForward(4, (ResetForward)Delegate.CreateDelegate(typeof(ResetForward), target, reset));
                }
            }
            // The flags are cleared before the next ID. Without this, a true isTickProperty left
            // from ID 4 would make a full-signature tick found for ID 9 be created as a
            // TickForwardProperty.
            isInitShort = false;
            isTickShort = false;
            isResetShort = false;
            isTickProperty = false;
            isResetProperty = false;
            // Same lookup sequence for the ID 9 action's members.
            init = type.GetMethod("InitCheckHPAndAttackAction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new Type[]
			{
				typeof(Tree),
				typeof(string),
				typeof(float),
				typeof(IAgent),
				typeof(object)
			}, null);
            if (init != null && init.ReturnType != typeof(BehaveResult))
            {
                init = null;
            }
            tick = type.GetMethod("TickCheckHPAndAttackAction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new Type[]
			{
				typeof(Tree),
				typeof(string),
				typeof(float),
				typeof(IAgent),
				typeof(object)
			}, null);
            if (tick != null && tick.ReturnType != typeof(BehaveResult))
            {
                tick = null;
            }
            reset = type.GetMethod("ResetCheckHPAndAttackAction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new Type[]
			{
				typeof(Tree),
				typeof(string),
				typeof(float),
				typeof(IAgent),
				typeof(object)
			}, null);
            if (reset != null && reset.ReturnType != typeof(void))
            {
                reset = null;
            }
            if (init == null)
            {
                init = type.GetMethod("InitCheckHPAndAttackAction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new Type[]
				{
					typeof(Tree)
				}, null);
                if (init != null && init.ReturnType != typeof(BehaveResult))
                {
                    init = null;
                }
                isInitShort = (init != null);
            }
            if (tick == null)
            {
                tick = type.GetMethod("TickCheckHPAndAttackAction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new Type[]
				{
					typeof(Tree)
				}, null);
                if (tick != null && tick.ReturnType != typeof(BehaveResult))
                {
                    tick = null;
                }
                isTickShort = (tick != null);
            }
            if (reset == null)
            {
                reset = type.GetMethod("ResetCheckHPAndAttackAction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new Type[]
				{
					typeof(Tree)
				}, null);
                if (reset != null && reset.ReturnType != typeof(void))
                {
                    reset = null;
                }
                isResetShort = (reset != null);
            }
            // Example: with TickCheckHPAndAttackAction(Tree) and a get/set CheckHPAndAttackAction
            // property, tick is already the short method, so the getter is not used. The setter
            // becomes a ResetForwardProperty for ID 9.
            property = type.GetProperty("CheckHPAndAttackAction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, typeof(BehaveResult), new Type[0], null);
            if (property != null)
            {
                if (tick == null)
                {
                    tick = property.GetGetMethod();
                    isTickProperty = true;
                }
                if (reset == null)
                {
                    reset = property.GetSetMethod();
                    isResetProperty = true;
                }
            }
            if (init != null)
            {
                if (isInitShort)
                {
                    this.SetInitForward(9, (TickForwardShort)Delegate.CreateDelegate(typeof(TickForwardShort), target, init));
                }
                else
                {
                    this.SetInitForward(9, (TickForward)Delegate.CreateDelegate(typeof(TickForward), target, init));
                }
            }
            if (tick != null)
            {
                if (isTickProperty)
                {
                    this.SetTickForward(9, (TickForwardProperty)Delegate.CreateDelegate(typeof(TickForwardProperty), target, tick));
                }
                else if (isTickShort)
                {
                    this.SetTickForward(9, (TickForwardShort)Delegate.CreateDelegate(typeof(TickForwardShort), target, tick));
                }
                else
                {
                    this.SetTickForward(9, (TickForward)Delegate.CreateDelegate(typeof(TickForward), target, tick));
                }
            }
            if (reset != null)
            {
                if (isResetProperty)
                {
                    this.SetResetForward(9, (ResetForwardProperty)Delegate.CreateDelegate(typeof(ResetForwardProperty), target, reset));
                }
                else if (isResetShort)
                {
                    this.SetResetForward(9, (ResetForwardShort)Delegate.CreateDelegate(typeof(ResetForwardShort), target, reset));
                }
                else
                {
                    this.SetResetForward(9, (ResetForward)Delegate.CreateDelegate(typeof(ResetForward), target, reset));
                }
            }
            isInitShort = false;
            isTickShort = false;
            isResetShort = false;
            isTickProperty = false;
            isResetProperty = false;
            // Same sequence for the ID 14 decorator. Its member names end in Decorator rather than
            // Action.
            init = type.GetMethod("InitSelectATargetDecorator", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new Type[]
			{
				typeof(Tree),
				typeof(string),
				typeof(float),
				typeof(IAgent),
				typeof(object)
			}, null);
            if (init != null && init.ReturnType != typeof(BehaveResult))
            {
                init = null;
            }
            tick = type.GetMethod("TickSelectATargetDecorator", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new Type[]
			{
				typeof(Tree),
				typeof(string),
				typeof(float),
				typeof(IAgent),
				typeof(object)
			}, null);
            if (tick != null && tick.ReturnType != typeof(BehaveResult))
            {
                tick = null;
            }
            reset = type.GetMethod("ResetSelectATargetDecorator", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new Type[]
			{
				typeof(Tree),
				typeof(string),
				typeof(float),
				typeof(IAgent),
				typeof(object)
			}, null);
            if (reset != null && reset.ReturnType != typeof(void))
            {
                reset = null;
            }
            if (init == null)
            {
                init = type.GetMethod("InitSelectATargetDecorator", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new Type[]
				{
					typeof(Tree)
				}, null);
                if (init != null && init.ReturnType != typeof(BehaveResult))
                {
                    init = null;
                }
                isInitShort = (init != null);
            }
            if (tick == null)
            {
                tick = type.GetMethod("TickSelectATargetDecorator", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new Type[]
				{
					typeof(Tree)
				}, null);
                if (tick != null && tick.ReturnType != typeof(BehaveResult))
                {
                    tick = null;
                }
                isTickShort = (tick != null);
            }
            if (reset == null)
            {
                reset = type.GetMethod("ResetSelectATargetDecorator", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, new Type[]
				{
					typeof(Tree)
				}, null);
                if (reset != null && reset.ReturnType != typeof(void))
                {
                    reset = null;
                }
                isResetShort = (reset != null);
            }
            property = type.GetProperty("SelectATargetDecorator", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, typeof(BehaveResult), new Type[0], null);
            if (property != null)
            {
                if (tick == null)
                {
                    tick = property.GetGetMethod();
                    isTickProperty = true;
                }
                if (reset == null)
                {
                    reset = property.GetSetMethod();
                    isResetProperty = true;
                }
            }
            if (init != null)
            {
                if (isInitShort)
                {
                    this.SetInitForward(14, (TickForwardShort)Delegate.CreateDelegate(typeof(TickForwardShort), target, init));
                }
                else
                {
                    this.SetInitForward(14, (TickForward)Delegate.CreateDelegate(typeof(TickForward), target, init));
                }
            }
            if (tick != null)
            {
                if (isTickProperty)
                {
                    this.SetTickForward(14, (TickForwardProperty)Delegate.CreateDelegate(typeof(TickForwardProperty), target, tick));
                }
                else if (isTickShort)
                {
                    this.SetTickForward(14, (TickForwardShort)Delegate.CreateDelegate(typeof(TickForwardShort), target, tick));
                }
                else
                {
                    this.SetTickForward(14, (TickForward)Delegate.CreateDelegate(typeof(TickForward), target, tick));
                }
            }
            if (reset != null)
            {
                if (isResetProperty)
                {
                    this.SetResetForward(14, (ResetForwardProperty)Delegate.CreateDelegate(typeof(ResetForwardProperty), target, reset));
                    // These returns only end the method, so exactly one of the three reset
                    // registrations runs, as in the blocks above.
                    return;
                }
                if (isResetShort)
                {
                    this.SetResetForward(14, (ResetForwardShort)Delegate.CreateDelegate(typeof(ResetForwardShort), target, reset));
                    return;
                }
                this.SetResetForward(14, (ResetForward)Delegate.CreateDelegate(typeof(ResetForward), target, reset));
            }
        }
    }

    /// <summary>
    /// Empties all 24 delegate slots. After this, TickAgent and ResetAgent use agent.Tick and
    /// agent.Reset for every ID until new forwards are set.
    /// </summary>
    public override void ResetForwards()
    {
        this.AIFFollowAndAttackTarget = null;
        this.AIFSFollowAndAttackTarget = null;
        this.ATFFollowAndAttackTarget = null;
        this.ATFSFollowAndAttackTarget = null;
        this.ATFPFollowAndAttackTarget = null;
        this.ARFFollowAndAttackTarget = null;
        this.ARFSFollowAndAttackTarget = null;
        this.ARFPFollowAndAttackTarget = null;
        this.AIFCheckHPAndAttack = null;
        this.AIFSCheckHPAndAttack = null;
        this.ATFCheckHPAndAttack = null;
        this.ATFSCheckHPAndAttack = null;
        this.ATFPCheckHPAndAttack = null;
        this.ARFCheckHPAndAttack = null;
        this.ARFSCheckHPAndAttack = null;
        this.ARFPCheckHPAndAttack = null;
        this.DIFSelectATarget = null;
        this.DIFSSelectATarget = null;
        this.DTFSelectATarget = null;
        this.DTFSSelectATarget = null;
        this.DTFPSelectATarget = null;
        this.DRFSelectATarget = null;
        this.DRFSSelectATarget = null;
        this.DRFPSelectATarget = null;
    }

    /// <summary>
    /// Leaf for the ID 4 action, dispatched through the sender, so a tree that references this one
    /// handles the call. rst0 is set before ticking so that a later Reset0 knows this leaf ran.
    /// init0 stays false only while the action returns Running. A Success or Failure resets the
    /// leaf at once, which sends ResetAgent(4) and sets init0 back to true for the next run.
    /// </summary>
    private BehaveResult Tick0(IAgent agent, Tree sender, object data)
    {
        this.rst0 = true;
        BehaveResult result = sender.TickAgent(agent, 4, this.init0, sender, string.Empty, 0f, data);
        // Written after the tick, so the sender's last-ticked action is 4 even when TickAgent fell
        // back to the agent.
        sender.LastTickedAction = 4;
        this.init0 = (result != BehaveResult.Running);
        if (result == BehaveResult.Success)
        {
            this.Reset0(agent, sender, data);
            return BehaveResult.Success;
        }
        if (result == BehaveResult.Failure)
        {
            this.Reset0(agent, sender, data);
            return BehaveResult.Failure;
        }
        return BehaveResult.Running;
    }

    /// <summary>
    /// Sets init0 back to true and sends ResetAgent(4). rst0 makes repeated calls harmless, because
    /// only the first call after a tick does anything.
    /// </summary>
    private void Reset0(IAgent agent, Tree sender, object data)
    {
        if (!this.rst0)
        {
            return;
        }
        this.init0 = true;
        sender.ResetAgent(agent, 4, sender, string.Empty, 0f, data);
        this.rst0 = false;
    }

    /// <summary>
    /// Same leaf logic as Tick0, for the ID 9 action.
    /// </summary>
    private BehaveResult Tick1(IAgent agent, Tree sender, object data)
    {
        this.rst1 = true;
        BehaveResult result = sender.TickAgent(agent, 9, this.init1, sender, string.Empty, 0f, data);
        sender.LastTickedAction = 9;
        this.init1 = (result != BehaveResult.Running);
        if (result == BehaveResult.Success)
        {
            this.Reset1(agent, sender, data);
            return BehaveResult.Success;
        }
        if (result == BehaveResult.Failure)
        {
            this.Reset1(agent, sender, data);
            return BehaveResult.Failure;
        }
        return BehaveResult.Running;
    }

    /// <summary>
    /// Same guarded reset as Reset0, for ID 9.
    /// </summary>
    private void Reset1(IAgent agent, Tree sender, object data)
    {
        if (!this.rst1)
        {
            return;
        }
        this.init1 = true;
        sender.ResetAgent(agent, 9, sender, string.Empty, 0f, data);
        this.rst1 = false;
    }

    /// <summary>
    /// Root node. Each pass ticks every branch that has not yet succeeded, and a Failure from the
    /// first branch does not stop the second from being ticked in the same pass. Any failure ends
    /// the node with Failure; otherwise it succeeds once both branches have succeeded. Example:
    /// pass 1 gives ID 9 Running and the decorator branch Success, so comp2_1 is set and the node
    /// returns Running. Pass 2 ticks only ID 9; if it succeeds, both flags are set, Reset2 runs,
    /// and the node returns Success.
    /// </summary>
    private BehaveResult Tick2(IAgent agent, Tree sender, object data)
    {
        this.rst2 = true;
        bool isFailed = false;
        if (!this.comp2_0)
        {
            BehaveResult result = this.Tick1(agent, sender, data);
            if (result == BehaveResult.Success)
            {
                this.comp2_0 = true;
            }
            else if (result == BehaveResult.Failure)
            {
                isFailed = true;
            }
        }
        if (!this.comp2_1)
        {
            BehaveResult result = this.Tick3(agent, sender, data);
            if (result == BehaveResult.Success)
            {
                this.comp2_1 = true;
            }
            else if (result == BehaveResult.Failure)
            {
                isFailed = true;
            }
        }
        // Failure is checked before completion, so one failed branch ends the node with Failure
        // even if the other branch has succeeded.
        if (isFailed)
        {
            this.Reset2(agent, sender, data);
            return BehaveResult.Failure;
        }
        if (this.comp2_0 && this.comp2_1)
        {
            this.Reset2(agent, sender, data);
            return BehaveResult.Success;
        }
        return BehaveResult.Running;
    }

    /// <summary>
    /// Clears both completion flags and resets both branches. A branch that already reset itself
    /// after finishing skips ResetAgent, because its rst flag is false.
    /// </summary>
    private void Reset2(IAgent agent, Tree sender, object data)
    {
        if (!this.rst2)
        {
            return;
        }
        this.comp2_0 = false;
        this.comp2_1 = false;
        this.Reset1(agent, sender, data);
        this.Reset3(agent, sender, data);
        this.rst2 = false;
    }

    /// <summary>
    /// Decorator branch. ID 14 is ticked first and its result decides what happens to the ID 4
    /// child. Success lets the child run, and the child's own Success or Failure becomes the branch
    /// result. Failure skips the child and ends the branch with Success. Any other result still
    /// ticks the child, and the branch stays Running.
    /// </summary>
    private BehaveResult Tick3(IAgent agent, Tree sender, object data)
    {
        this.rst3 = true;
        BehaveResult result = sender.TickAgent(agent, 14, this.init3, sender, string.Empty, 0f, data);
        // Written after the tick, so it also overwrites the sender's lastTicked value that Tick1
        // may have set earlier in the same pass.
        sender.LastTickedDecorator = 14;
        switch (result)
        {
            case BehaveResult.Success:
                {
                    BehaveResult childResult = this.Tick0(agent, sender, data);
                    if (childResult == BehaveResult.Success)
                    {
                        this.Reset3(agent, sender, data);
                        return BehaveResult.Success;
                    }
                    if (childResult == BehaveResult.Failure)
                    {
                        this.Reset3(agent, sender, data);
                        return BehaveResult.Failure;
                    }
                    // The decorator is ticked without init on the next pass until Reset3 sets
                    // init3 back to true.
                    this.init3 = false;
                    return BehaveResult.Running;
                }
            // A failing decorator ends this branch with Success without ticking the child. In
            // Tick2 that sets comp2_1 as if the branch had finished its work.
            case BehaveResult.Failure:
                this.Reset3(agent, sender, data);
                return BehaveResult.Success;
        }
        // Reached when the decorator returns neither Success nor Failure, for example Running. The
        // child is still ticked, but its result never leaves this branch.
        BehaveResult runningResult = this.Tick0(agent, sender, data);
        if (runningResult == BehaveResult.Success)
        {
            // A finished child is left reset with init0 set back to true, so it starts again with
            // its init step on the next pass while the decorator keeps running.
            this.Reset0(agent, sender, data);
        }
        else if (runningResult == BehaveResult.Failure)
        {
            this.Reset0(agent, sender, data);
        }
        this.init3 = false;
        return BehaveResult.Running;
    }

    /// <summary>
    /// Sends ResetAgent(14) for the decorator before resetting the child, sets init3 back to true,
    /// and clears rst3 so repeated calls do nothing.
    /// </summary>
    private void Reset3(IAgent agent, Tree sender, object data)
    {
        if (!this.rst3)
        {
            return;
        }
        this.init3 = true;
        sender.ResetAgent(agent, 14, sender, string.Empty, 0f, data);
        this.Reset0(agent, sender, data);
        this.rst3 = false;
    }
}
