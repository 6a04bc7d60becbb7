/*
 * Runs a behaviour tree over three agent actions: a root node ticks two branches in the same call,
 * one being action 11 alone and the other a sequence of action 4 then action 5. The root succeeds
 * as soon as either branch succeeds, and fails only once both have failed. Each leaf reaches the
 * agent through TickAgent and ResetAgent. These call delegates bound through the Set*Forward
 * overloads or found by ReflectForwards on the agent's public members, and otherwise fall back to
 * agent.Tick and agent.Reset. All progress lives in instance fields: the sequence index,
 * per-branch failure flags, per-action init flags and per-node reset guards. A caller builds the
 * tree, calls Tick repeatedly while it returns Running, and can call Reset to abandon a run.
 */
using System;
using System.Reflection;
using Behave;
using Behave.Runtime;

/// <summary>
/// One instance holds the state of one run of the tree, so separate runs need separate instances.
/// </summary>
public class BTBehaveMonsterBrainC0T7 : Behave.Runtime.Tree
{
    /// <summary>
    /// Set from Behave.Runtime.Resources.Time at the start of every Tick and reported unchanged by
    /// LastTickTime.
    /// </summary>
    private float lastTickTime;
    /// <summary>
    /// Written only by the LastTickedAction and LastTickedDecorator setters. Reset writes the
    /// backing fields directly, so this value survives a Reset.
    /// </summary>
    private int lastTicked;
    /// <summary>
    /// Copied from the sender at each Tick and set back to Unknown by Reset.
    /// </summary>
    private BLBehaveMonsterBrain.ContextType activeContext;
    /// <summary>
    /// The init flag of the most recent TickAgent call, exposed through TickInit so a handler can
    /// tell a first tick from a continuing one.
    /// </summary>
    private bool m_Init;

    /// <summary>
    /// Slots for action id 4. AIF/AIFS hold the init handler, ATF/ATFS/ATFP the tick handler and
    /// ARF/ARFS/ARFP the reset handler. Each holds one of three forms: the full five-argument
    /// signature, the sender-only short form, or a property accessor. Since every Set*Forward
    /// overload nulls the sibling slots when it stores a non-null value, at most one slot per group
    /// is non-null.
    /// </summary>
    private Behave.Runtime.TickForward AIFFollowAndAttackTarget;
    private Behave.Runtime.TickForwardShort AIFSFollowAndAttackTarget;
    private Behave.Runtime.TickForward ATFFollowAndAttackTarget;
    private Behave.Runtime.TickForwardShort ATFSFollowAndAttackTarget;
    private Behave.Runtime.TickForwardProperty ATFPFollowAndAttackTarget;
    private Behave.Runtime.ResetForward ARFFollowAndAttackTarget;
    private Behave.Runtime.ResetForwardShort ARFSFollowAndAttackTarget;
    private Behave.Runtime.ResetForwardProperty ARFPFollowAndAttackTarget;
    /// <summary>
    /// The same slot layout for action id 5.
    /// </summary>
    private Behave.Runtime.TickForward AIFMoveToDestination;
    private Behave.Runtime.TickForwardShort AIFSMoveToDestination;
    private Behave.Runtime.TickForward ATFMoveToDestination;
    private Behave.Runtime.TickForwardShort ATFSMoveToDestination;
    private Behave.Runtime.TickForwardProperty ATFPMoveToDestination;
    private Behave.Runtime.ResetForward ARFMoveToDestination;
    private Behave.Runtime.ResetForwardShort ARFSMoveToDestination;
    private Behave.Runtime.ResetForwardProperty ARFPMoveToDestination;
    /// <summary>
    /// The same slot layout for action id 11.
    /// </summary>
    private Behave.Runtime.TickForward AIFCheckHPAndLookAround;
    private Behave.Runtime.TickForwardShort AIFSCheckHPAndLookAround;
    private Behave.Runtime.TickForward ATFCheckHPAndLookAround;
    private Behave.Runtime.TickForwardShort ATFSCheckHPAndLookAround;
    private Behave.Runtime.TickForwardProperty ATFPCheckHPAndLookAround;
    private Behave.Runtime.ResetForward ARFCheckHPAndLookAround;
    private Behave.Runtime.ResetForwardShort ARFSCheckHPAndLookAround;
    private Behave.Runtime.ResetForwardProperty ARFPCheckHPAndLookAround;

    /// <summary>
    /// Position inside the sequence run by Tick0: 0 ticks Tick2 (action 4), 1 ticks Tick4 (action
    /// 5), and reaching 2 means the sequence has finished.
    /// </summary>
    private int idx0;

    /// <summary>
    /// Reset guards: each TickN sets its flag and the matching ResetN only does work while the flag
    /// is set, then clears it. A node that was never ticked therefore never calls ResetAgent, and a
    /// node that already reset itself on Success or Failure is not reset a second time when its
    /// parent resets.
    /// </summary>
    private bool rst0;
    private bool rst1;
    private bool rst2;
    /// <summary>
    /// True once the matching child of Tick3 has failed. Tick3 skips that child on later calls
    /// until Reset3 clears the flag.
    /// </summary>
    private bool comp3_0;
    private bool comp3_1;
    private bool rst3;
    private bool rst4;

    /// <summary>
    /// Re-assigns the values the field initializers already give, then runs Core.Init before
    /// Init(agent). With reflectAgent false no handlers are bound, so every TickAgent and
    /// ResetAgent call goes to agent.Tick and agent.Reset until a Set*Forward overload is called.
    /// </summary>
    internal BTBehaveMonsterBrainC0T7(Behave.Runtime.IAgent agent, bool reflectAgent)
    {
        activeComponent = -1;
        activeID = -1;
        lastTickedAction = BLBehaveMonsterBrain.ActionType.Unknown;
        lastTickedDecorator = BLBehaveMonsterBrain.DecoratorType.Unknown;
        init1 = true;
        init2 = true;
        init4 = true;

        Behave.Runtime.Core.Init();
        Init(agent);
        if (reflectAgent)
        {
            ReflectForwards(agent);
        }
    }

    /// <summary>
    /// Same as the two-argument constructor with reflection turned on, so the agent's public
    /// Init/Tick/Reset members are bound at once.
    /// </summary>
    internal BTBehaveMonsterBrainC0T7(Behave.Runtime.IAgent agent)
        : this(agent, true)
    {
    }

    /// <summary>
    /// Starts at -1 and is never changed by this class.
    /// </summary>
    private int activeComponent = -1;
    /// <summary>
    /// Holds the id currently being dispatched by TickAgent or ResetAgent, so a handler can read it
    /// through ActiveID. Each return path of those methods sets it back to -1.
    /// </summary>
    private int activeID = -1;
    private BLBehaveMonsterBrain.ActionType lastTickedAction = BLBehaveMonsterBrain.ActionType.Unknown;
    private BLBehaveMonsterBrain.DecoratorType lastTickedDecorator = BLBehaveMonsterBrain.DecoratorType.Unknown;

    /// <summary>
    /// When true, the next TickAgent call for that action is made with init set, so its init
    /// handler runs first. Each flag goes false while the action returns Running, and true again
    /// after any other result or a reset.
    /// </summary>
    private bool init1 = true;
    private bool init2 = true;
    private bool init4 = true;

    /// <summary>
    /// Only initialises the runtime core. No agent is passed to Init and no handlers are bound.
    /// </summary>
    internal BTBehaveMonsterBrainC0T7()
    {
        Behave.Runtime.Core.Init();
    }

    /// <summary>
    /// Exposes the context enum as the int that other trees read through sender.ActiveContext.
    /// </summary>
    public override int ActiveContext { get { return (int)activeContext; } }
    public override float Frequency { get { return 1f; } }
    public override int ActiveID { get { return activeID; } }
    public override int LastTicked { get { return lastTicked; } }
    /// <summary>
    /// Besides storing the action, the setter copies the value into lastTicked, so LastTicked
    /// reports whichever of action or decorator was written most recently. Tick1, Tick2 and Tick4
    /// write this on the sender after each action call.
    /// </summary>
    public override int LastTickedAction { get { return (int)lastTickedAction; } set { lastTickedAction = (BLBehaveMonsterBrain.ActionType)value; lastTicked = (int)lastTickedAction; } }
    public override int LastTickedDecorator { get { return (int)lastTickedDecorator; } set { lastTickedDecorator = (BLBehaveMonsterBrain.DecoratorType)value; lastTicked = (int)lastTickedDecorator; } }
    public override float LastTickTime { get { return lastTickTime; } }
    public override string Name { get { return "SkeletonWorld.HPAndFollowAttack"; } }
    public override string ToString() { return Name; }
    public override int ActiveComponent { get { return activeComponent; } }
    public override bool TickInit { get { return m_Init; } }
    public override int DataSize { get { return 67; } }
    public override bool DebugAvailable { get { return false; } }
    public override object AssetData { get { return null; } }
    public override object ActiveAssetComponent { get { return null; } }
    public override object ActiveReferenceTree { get { return null; } }

    /// <summary>
    /// Entry point for one tick of the whole tree. It records context and time, runs the root node
    /// Tick3, and returns its Running, Success or Failure.
    /// </summary>
    public override Behave.Runtime.BehaveResult Tick(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
                // When this tree is its own sender, this reads back the value stored on the
                // previous call. Reset sets that value to Unknown.
                activeContext = (BLBehaveMonsterBrain.ContextType)sender.ActiveContext;
        lastTickTime = Behave.Runtime.Resources.Time;
		var result = Tick3(agent, sender, data);
        // Tick3 has already reset its own nodes on Success or Failure, so this call mainly clears
        // the last-ticked action, decorator and context. When another tree is the sender, these
        // values are left in place for that tree to read.
        if (result!=Behave.Runtime.BehaveResult.Running && sender==this)
        {
            Reset(agent, sender, data);
        }
        return result;
    }

    /// <summary>
    /// Abandons a run at any point: clears the last-ticked values and context, then cascades
    /// through Reset3. The rst guards limit this to nodes that ran since their last reset.
    /// </summary>
    public override void Reset(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
                lastTickedAction = BLBehaveMonsterBrain.ActionType.Unknown;
        lastTickedDecorator = BLBehaveMonsterBrain.DecoratorType.Unknown;
        activeContext = BLBehaveMonsterBrain.ContextType.Unknown;
        // Reset3 resets action 11 through Reset1 and the sequence through Reset0, which in turn
        // resets actions 4 and 5 and sets the sequence index back to 0.
        Reset3(agent, sender, data);
    }

    /// <summary>
    /// Runs the handler bound to an action id. For each id an init handler is tried first when init
    /// is true; an init Failure returns Failure at once, any other init result falls through to the
    /// tick handler. The full-signature tick handler wins over the short one, which wins over the
    /// property getter. With no tick handler, or for an unknown id, agent.Tick handles the call.
    /// </summary>
    public override Behave.Runtime.BehaveResult TickAgent(Behave.Runtime.IAgent agent, int id, bool init, Behave.Runtime.Tree sender, string stringParameter, float floatParameter, object data)
    {
        // Stored before any handler runs so the handler can read ActiveID during the call.
        activeID = id;
        m_Init = init;
        Behave.Runtime.BehaveResult result;
        // Only ids 4, 5 and 11 have bound slots. Any other id skips the switch and goes straight
        // to agent.Tick.
        switch (id)
        {
		    // FollowAndAttackTarget. The init phase is tried only when init is true, and only one
		    // of the two init forms can be bound at a time.
		    case 4:
        if (init)
        {
            if (AIFFollowAndAttackTarget!=null)
            {
                // An init result of Running or Success is discarded here; the tick handler still
                // runs on the same call.
                if (AIFFollowAndAttackTarget(sender, stringParameter, floatParameter, agent, data)==Behave.Runtime.BehaveResult.Failure)
                {
                    activeID = -1;
                    return Behave.Runtime.BehaveResult.Failure;
                }
            }
            else if (AIFSFollowAndAttackTarget!=null)
            {
                if (AIFSFollowAndAttackTarget(sender)==Behave.Runtime.BehaveResult.Failure)
                {
                    activeID = -1;
                    return Behave.Runtime.BehaveResult.Failure;
                }
            }
        }
		
        // Tick forms are tried in order: full signature, then short, then property getter.
        // Whichever result comes first is returned as is, including Running.
        if (ATFFollowAndAttackTarget!=null)
        {
            result = ATFFollowAndAttackTarget(sender, stringParameter, floatParameter, agent, data);
            activeID = -1;
            return result;
        }
		
        if (ATFSFollowAndAttackTarget!=null)
        {
            result = ATFSFollowAndAttackTarget(sender);
            activeID = -1;
            return result;
        }
		
        if (ATFPFollowAndAttackTarget!=null)
        {
            result = ATFPFollowAndAttackTarget();
            activeID = -1;
            return result;
        }
        // Reached when no tick handler is bound for id 4, even if an init handler just ran. The
        // call then falls through to agent.Tick with the same init flag.
        break;
		    // MoveToDestination, dispatched exactly as id 4 but through its own slots.
		    case 5:
        if (init)
        {
            if (AIFMoveToDestination!=null)
            {
                if (AIFMoveToDestination(sender, stringParameter, floatParameter, agent, data)==Behave.Runtime.BehaveResult.Failure)
                {
                    activeID = -1;
                    return Behave.Runtime.BehaveResult.Failure;
                }
            }
            else if (AIFSMoveToDestination!=null)
            {
                if (AIFSMoveToDestination(sender)==Behave.Runtime.BehaveResult.Failure)
                {
                    activeID = -1;
                    return Behave.Runtime.BehaveResult.Failure;
                }
            }
        }
		
        if (ATFMoveToDestination!=null)
        {
            result = ATFMoveToDestination(sender, stringParameter, floatParameter, agent, data);
            activeID = -1;
            return result;
        }
		
        if (ATFSMoveToDestination!=null)
        {
            result = ATFSMoveToDestination(sender);
            activeID = -1;
            return result;
        }
		
        if (ATFPMoveToDestination!=null)
        {
            result = ATFPMoveToDestination();
            activeID = -1;
            return result;
        }
        break;
		    // CheckHPAndLookAround, dispatched exactly as id 4 but through its own slots.
		    case 11:
        if (init)
        {
            if (AIFCheckHPAndLookAround!=null)
            {
                if (AIFCheckHPAndLookAround(sender, stringParameter, floatParameter, agent, data)==Behave.Runtime.BehaveResult.Failure)
                {
                    activeID = -1;
                    return Behave.Runtime.BehaveResult.Failure;
                }
            }
            else if (AIFSCheckHPAndLookAround!=null)
            {
                if (AIFSCheckHPAndLookAround(sender)==Behave.Runtime.BehaveResult.Failure)
                {
                    activeID = -1;
                    return Behave.Runtime.BehaveResult.Failure;
                }
            }
        }
		
        if (ATFCheckHPAndLookAround!=null)
        {
            result = ATFCheckHPAndLookAround(sender, stringParameter, floatParameter, agent, data);
            activeID = -1;
            return result;
        }
		
        if (ATFSCheckHPAndLookAround!=null)
        {
            result = ATFSCheckHPAndLookAround(sender);
            activeID = -1;
            return result;
        }
		
        if (ATFPCheckHPAndLookAround!=null)
        {
            result = ATFPCheckHPAndLookAround();
            activeID = -1;
            return result;
        }
        break;
        }
        // Fallback for unbound actions and unknown ids. agent.Tick receives only the sender and
        // the init flag; the string, float and data arguments are not passed on.
        result = agent.Tick(sender, init);
        activeID = -1;
        return result;
    }

    /// <summary>
    /// Mirror of TickAgent for resets. The first non-null reset slot for the id is called: full
    /// signature, then short, then property setter. Otherwise agent.Reset(sender) is called, and no
    /// value is returned in either case.
    /// </summary>
    public override void ResetAgent(Behave.Runtime.IAgent agent, int id, Behave.Runtime.Tree sender, string stringParameter, float floatParameter, object data)
    {
        // Set for the duration of the reset handler so the handler can read ActiveID; cleared on
        // each return path.
        activeID = id;
        switch (id)
        {
		    case 4:
        if (ARFFollowAndAttackTarget!=null)
        {
            ARFFollowAndAttackTarget(sender, stringParameter, floatParameter, agent, data);
            activeID = -1;
            return;
        }
		
        if (ARFSFollowAndAttackTarget!=null)
        {
            ARFSFollowAndAttackTarget(sender);
            activeID = -1;
            return;
        }
		
        if (ARFPFollowAndAttackTarget!=null)
        {
            // A property setter has no other input, so Success is passed as the value when
            // resetting through it.
            ARFPFollowAndAttackTarget(Behave.Runtime.BehaveResult.Success);
            activeID = -1;
            return;
        }
        break;
		    case 5:
        if (ARFMoveToDestination!=null)
        {
            ARFMoveToDestination(sender, stringParameter, floatParameter, agent, data);
            activeID = -1;
            return;
        }
		
        if (ARFSMoveToDestination!=null)
        {
            ARFSMoveToDestination(sender);
            activeID = -1;
            return;
        }
		
        if (ARFPMoveToDestination!=null)
        {
            ARFPMoveToDestination(Behave.Runtime.BehaveResult.Success);
            activeID = -1;
            return;
        }
        break;
		    case 11:
        if (ARFCheckHPAndLookAround!=null)
        {
            ARFCheckHPAndLookAround(sender, stringParameter, floatParameter, agent, data);
            activeID = -1;
            return;
        }
		
        if (ARFSCheckHPAndLookAround!=null)
        {
            ARFSCheckHPAndLookAround(sender);
            activeID = -1;
            return;
        }
		
        if (ARFPCheckHPAndLookAround!=null)
        {
            ARFPCheckHPAndLookAround(Behave.Runtime.BehaveResult.Success);
            activeID = -1;
            return;
        }
        break;
        }
        // Also reached for ids 4, 5 and 11 when none of their three reset slots is bound.
        agent.Reset(sender);
        activeID = -1;
    }

    /// <summary>
    /// Binds a full-signature init handler. Storing a non-null handler clears the short init slot
    /// for the same id, so TickAgent never sees both.
    /// </summary>
    public override void SetInitForward(int id, Behave.Runtime.TickForward init)
    {
        switch (id)
        {
		    case 4:
            AIFFollowAndAttackTarget = init;
			// Passing null clears only this slot. A short init handler bound earlier stays active.
			if (init!=null)
			{
			AIFSFollowAndAttackTarget = null;
			}
			break;
		    case 5:
            AIFMoveToDestination = init;
			if (init!=null)
			{
			AIFSMoveToDestination = null;
			}
			break;
		    case 11:
            AIFCheckHPAndLookAround = init;
			if (init!=null)
			{
			AIFSCheckHPAndLookAround = null;
			}
			break;
		// Ids other than 4, 5 and 11 change no slot. The error message includes the id and whether
		// it counts as an action or a decorator.
		default:
			Behave.Runtime.Resources.LogError("Unable to register init forward for ID "+id+" - IsAction: "+BLBehaveMonsterBrain.IsAction(id)+", IsDecorator: "+BLBehaveMonsterBrain.IsDecorator(id)+".");
			break;
        }
    }

    /// <summary>
    /// Binds a full-signature tick handler and, when it is non-null, clears both the short and the
    /// property tick slots for that id. Passing null leaves those two untouched.
    /// </summary>
    public override void SetTickForward(int id, Behave.Runtime.TickForward tick)
    {
        switch (id)
        {
		    case 4:
            ATFFollowAndAttackTarget = tick;
			if (tick!=null)
			{
			ATFSFollowAndAttackTarget = null;
			}
			
			if (tick!=null)
			{
			ATFPFollowAndAttackTarget = null;
			}
			break;
		    case 5:
            ATFMoveToDestination = tick;
			if (tick!=null)
			{
			ATFSMoveToDestination = null;
			}
			
			if (tick!=null)
			{
			ATFPMoveToDestination = null;
			}
			break;
		    case 11:
            ATFCheckHPAndLookAround = tick;
			if (tick!=null)
			{
			ATFSCheckHPAndLookAround = null;
			}
			
			if (tick!=null)
			{
			ATFPCheckHPAndLookAround = null;
			}
			break;
		default:
			Behave.Runtime.Resources.LogError("Unable to register tick forward for ID "+id+" - IsAction: "+BLBehaveMonsterBrain.IsAction(id)+", IsDecorator: "+BLBehaveMonsterBrain.IsDecorator(id)+".");
			break;
        }
    }

    /// <summary>
    /// Binds a full-signature reset handler. A non-null handler clears the short and property reset
    /// slots for the same id.
    /// </summary>
    public override void SetResetForward(int id, Behave.Runtime.ResetForward reset)
    {
        switch (id)
        {
		    case 4:
            ARFFollowAndAttackTarget = reset;
			if (reset!=null)
			{
			ARFSFollowAndAttackTarget = null;
			}
			
			if (reset!=null)
			{
			ARFPFollowAndAttackTarget = null;
			}
			break;
		    case 5:
            ARFMoveToDestination = reset;
			if (reset!=null)
			{
			ARFSMoveToDestination = null;
			}
			
			if (reset!=null)
			{
			ARFPMoveToDestination = null;
			}
			break;
		    case 11:
            ARFCheckHPAndLookAround = reset;
			if (reset!=null)
			{
			ARFSCheckHPAndLookAround = null;
			}
			
			if (reset!=null)
			{
			ARFPCheckHPAndLookAround = null;
			}
			break;
		default:
			Behave.Runtime.Resources.LogError("Unable to register reset forward for ID "+id+" - IsAction: "+BLBehaveMonsterBrain.IsAction(id)+", IsDecorator: "+BLBehaveMonsterBrain.IsDecorator(id)+".");
			break;
        }
    }

    /// <summary>
    /// Short-form init overload: stores a sender-only handler and, when it is non-null, clears the
    /// full-signature init slot.
    /// </summary>
    public override void SetInitForward(int id, Behave.Runtime.TickForwardShort init)
    {
        switch (id)
        {
		    case 4:
            AIFSFollowAndAttackTarget = init;
			if (init!=null)
			{
			AIFFollowAndAttackTarget = null;
			}
			break;
		    case 5:
            AIFSMoveToDestination = init;
			if (init!=null)
			{
			AIFMoveToDestination = null;
			}
			break;
		    case 11:
            AIFSCheckHPAndLookAround = init;
			if (init!=null)
			{
			AIFCheckHPAndLookAround = null;
			}
			break;
		default:
			Behave.Runtime.Resources.LogError("Unable to register init forward for ID "+id+" - IsAction: "+BLBehaveMonsterBrain.IsAction(id)+", IsDecorator: "+BLBehaveMonsterBrain.IsDecorator(id)+".");
			break;
        }
    }

    /// <summary>
    /// Short-form tick overload. A non-null handler clears the full-signature and property tick
    /// slots, so it becomes the only tick handler for that id.
    /// </summary>
    public override void SetTickForward(int id, Behave.Runtime.TickForwardShort tick)
    {
        switch (id)
        {
		    case 4:
            ATFSFollowAndAttackTarget = tick;
			if (tick!=null)
			{
			ATFFollowAndAttackTarget = null;
			}
			
			if (tick!=null)
			{
			ATFPFollowAndAttackTarget = null;
			}
			break;
		    case 5:
            ATFSMoveToDestination = tick;
			if (tick!=null)
			{
			ATFMoveToDestination = null;
			}
			
			if (tick!=null)
			{
			ATFPMoveToDestination = null;
			}
			break;
		    case 11:
            ATFSCheckHPAndLookAround = tick;
			if (tick!=null)
			{
			ATFCheckHPAndLookAround = null;
			}
			
			if (tick!=null)
			{
			ATFPCheckHPAndLookAround = null;
			}
			break;
		default:
			Behave.Runtime.Resources.LogError("Unable to register tick forward for ID "+id+" - IsAction: "+BLBehaveMonsterBrain.IsAction(id)+", IsDecorator: "+BLBehaveMonsterBrain.IsDecorator(id)+".");
			break;
        }
    }

    /// <summary>
    /// Short-form reset overload. A non-null handler clears the full-signature and property reset
    /// slots.
    /// </summary>
    public override void SetResetForward(int id, Behave.Runtime.ResetForwardShort reset)
    {
        switch (id)
        {
		    case 4:
            ARFSFollowAndAttackTarget = reset;
			if (reset!=null)
			{
			ARFFollowAndAttackTarget = null;
			}
			
			if (reset!=null)
			{
			ARFPFollowAndAttackTarget = null;
			}
			break;
		    case 5:
            ARFSMoveToDestination = reset;
			if (reset!=null)
			{
			ARFMoveToDestination = null;
			}
			
			if (reset!=null)
			{
			ARFPMoveToDestination = null;
			}
			break;
		    case 11:
            ARFSCheckHPAndLookAround = reset;
			if (reset!=null)
			{
			ARFCheckHPAndLookAround = null;
			}
			
			if (reset!=null)
			{
			ARFPCheckHPAndLookAround = null;
			}
			break;
		default:
			Behave.Runtime.Resources.LogError("Unable to register reset forward for ID "+id+" - IsAction: "+BLBehaveMonsterBrain.IsAction(id)+", IsDecorator: "+BLBehaveMonsterBrain.IsDecorator(id)+".");
			break;
        }
    }

    /// <summary>
    /// Property-form tick overload: the getter becomes the tick handler. A non-null getter clears
    /// the other two tick slots, but TickAgent still tries it last.
    /// </summary>
    public override void SetTickForward(int id, Behave.Runtime.TickForwardProperty tick)
    {
        switch (id)
        {
		    case 4:
            ATFPFollowAndAttackTarget = tick;
			if (tick!=null)
			{
			ATFFollowAndAttackTarget = null;
			}
			
			if (tick!=null)
			{
			ATFSFollowAndAttackTarget = null;
			}
			break;
		    case 5:
            ATFPMoveToDestination = tick;
			if (tick!=null)
			{
			ATFMoveToDestination = null;
			}
			
			if (tick!=null)
			{
			ATFSMoveToDestination = null;
			}
			break;
		    case 11:
            ATFPCheckHPAndLookAround = tick;
			if (tick!=null)
			{
			ATFCheckHPAndLookAround = null;
			}
			
			if (tick!=null)
			{
			ATFSCheckHPAndLookAround = null;
			}
			break;
		default:
			Behave.Runtime.Resources.LogError("Unable to register tick forward for ID "+id+" - IsAction: "+BLBehaveMonsterBrain.IsAction(id)+", IsDecorator: "+BLBehaveMonsterBrain.IsDecorator(id)+".");
			break;
        }
    }

    /// <summary>
    /// Property-form reset overload: the setter becomes the reset handler, called with Success by
    /// ResetAgent. A non-null setter clears the other two reset slots.
    /// </summary>
    public override void SetResetForward(int id, Behave.Runtime.ResetForwardProperty reset)
    {
        switch (id)
        {
		    case 4:
            ARFPFollowAndAttackTarget = reset;
			if (reset!=null)
			{
			ARFFollowAndAttackTarget = null;
			}
			
			if (reset!=null)
			{
			ARFSFollowAndAttackTarget = null;
			}
			break;
		    case 5:
            ARFPMoveToDestination = reset;
			if (reset!=null)
			{
			ARFMoveToDestination = null;
			}
			
			if (reset!=null)
			{
			ARFSMoveToDestination = null;
			}
			break;
		    case 11:
            ARFPCheckHPAndLookAround = reset;
			if (reset!=null)
			{
			ARFCheckHPAndLookAround = null;
			}
			
			if (reset!=null)
			{
			ARFSCheckHPAndLookAround = null;
			}
			break;
		default:
			Behave.Runtime.Resources.LogError("Unable to register reset forward for ID "+id+" - IsAction: "+BLBehaveMonsterBrain.IsAction(id)+", IsDecorator: "+BLBehaveMonsterBrain.IsDecorator(id)+".");
			break;
        }
    }

    /// <summary>
    /// Binds handlers for actions 4, 5 and 11 from public instance members of target, found by
    /// name. A null target binds nothing. An action with no matching member does not trigger any
    /// Set*Forward call, so slots bound earlier for it stay in place.
    /// </summary>
    public override void ReflectForwards(object target) { if (target!=null)
        {
            System.Type t = target.GetType();
            MethodInfo init;
            MethodInfo tick;
            MethodInfo reset;
            PropertyInfo pi;
            // The isShort flags mark a single-parameter match, the isProperty flags a property
            // match; they pick the delegate type passed to the Set*Forward overloads and must be
            // cleared before the next action.
            bool isInitShort = false, isTickShort = false, isResetShort = false, isTickProperty = false, isResetProperty = false;
            // First choice is the five-parameter overload (Tree, string, float, IAgent, object). A
            // method with that name but the wrong return type is treated as absent.
            init = t.GetMethod("InitFollowAndAttackTargetAction", BindingFlags.Public|BindingFlags.InvokeMethod|BindingFlags.Instance, null, new Type[]{typeof(Behave.Runtime.Tree), typeof(string), typeof(float), typeof(Behave.Runtime.IAgent), typeof(object)}, null);
            if (init==null || init.ReturnType!=typeof(Behave.Runtime.BehaveResult))
            {
                init = null;
            }
            tick = t.GetMethod("TickFollowAndAttackTargetAction", BindingFlags.Public|BindingFlags.InvokeMethod|BindingFlags.Instance, null, new Type[]{typeof(Behave.Runtime.Tree), typeof(string), typeof(float), typeof(Behave.Runtime.IAgent), typeof(object)}, null);
            if (tick==null || tick.ReturnType!=typeof(Behave.Runtime.BehaveResult))
            {
                tick = null;
            }
            reset = t.GetMethod("ResetFollowAndAttackTargetAction", BindingFlags.Public|BindingFlags.InvokeMethod|BindingFlags.Instance, null, new Type[]{typeof(Behave.Runtime.Tree), typeof(string), typeof(float), typeof(Behave.Runtime.IAgent), typeof(object)}, null);
            if (reset==null || reset.ReturnType!=typeof(void))
            {
                reset = null;
            }
            // When no full-signature init matched, the single-Tree-parameter overload is tried.
            // isInitShort records which form was found so the right delegate type is built below.
            if (init==null)
            {
                init = t.GetMethod("InitFollowAndAttackTargetAction", BindingFlags.Public|BindingFlags.InvokeMethod|BindingFlags.Instance, null, new Type[]{typeof(Behave.Runtime.Tree)}, null);
                if (init==null || init.ReturnType!=typeof(Behave.Runtime.BehaveResult))
                {
                    init = null;
                }
                isInitShort = init!=null;
            }
            if (tick==null)
            {
                tick = t.GetMethod("TickFollowAndAttackTargetAction", BindingFlags.Public|BindingFlags.InvokeMethod|BindingFlags.Instance, null, new Type[]{typeof(Behave.Runtime.Tree)}, null);
                if (tick==null || tick.ReturnType!=typeof(Behave.Runtime.BehaveResult))
                {
                    tick = null;
                }
                isTickShort = tick!=null;
            }
            if (reset==null)
            {
                reset = t.GetMethod("ResetFollowAndAttackTargetAction", BindingFlags.Public|BindingFlags.InvokeMethod|BindingFlags.Instance, null, new Type[]{typeof(Behave.Runtime.Tree)}, null);
                if (reset==null || reset.ReturnType!=typeof(void))
                {
                    reset = null;
                }
                isResetShort = reset!=null;
            }
            // A public BehaveResult property without index parameters is the last option. Its
            // getter is used only if no tick method matched, and its setter only if no reset
            // method matched.
            pi = t.GetProperty("FollowAndAttackTargetAction", BindingFlags.Public|BindingFlags.InvokeMethod|BindingFlags.Instance, null, typeof(BehaveResult), new Type[]{}, null);
            if (pi!=null)
            {
                if (tick==null)
                {
                    tick = pi.GetGetMethod();
                    isTickProperty = true;
                }
                // GetSetMethod returns null for a read-only property, leaving reset unbound even
                // though isResetProperty is set.
                if (reset==null)
                {
                    reset = pi.GetSetMethod();
                    isResetProperty = true;
                }
            }
            // Each match is wrapped in the delegate type its flags call for and stored through the
            // matching overload, which also clears the other forms for id 4.
            if (init!=null)
            {
                if (isInitShort)
                {
                    SetInitForward(4, (TickForwardShort)Delegate.CreateDelegate(typeof(TickForwardShort), target, init));
                }
                else
                {
                    SetInitForward(4, (TickForward)Delegate.CreateDelegate(typeof(TickForward), target, init));
                }
            }
            // Precedence for the delegate type is property, then short, then full. Only one of the
            // two flags can be true, since the property is consulted only when no method matched.
            if (tick!=null)
            {
                if (isTickProperty)
                {
                    SetTickForward(4, (TickForwardProperty)Delegate.CreateDelegate(typeof(TickForwardProperty), target, tick));
                }
                else if (isTickShort)
                {
                    SetTickForward(4, (TickForwardShort)Delegate.CreateDelegate(typeof(TickForwardShort), target, tick));
                }
                else
                {
                    SetTickForward(4, (TickForward)Delegate.CreateDelegate(typeof(TickForward), target, tick));
                }
            }
            if (reset!=null)
            {
                if (isResetProperty)
                {
                    SetResetForward(4, (ResetForwardProperty)Delegate.CreateDelegate(typeof(ResetForwardProperty), target, reset));
                }
                else if (isResetShort)
                {
                    SetResetForward(4, (ResetForwardShort)Delegate.CreateDelegate(typeof(ResetForwardShort), target, reset));
                }
                else
                {
                    SetResetForward(4, (ResetForward)Delegate.CreateDelegate(typeof(ResetForward), target, reset));
                }
            }
            // If a flag stayed true, a full-signature match for the next action would be passed to
            // CreateDelegate with the short or property delegate type. That signature mismatch
            // makes CreateDelegate throw.
            isInitShort = false;isTickShort = false;isResetShort = false;isTickProperty = false;isResetProperty = false;
            // Same three-stage lookup for the MoveToDestination members, bound to id 5.
            init = t.GetMethod("InitMoveToDestinationAction", BindingFlags.Public|BindingFlags.InvokeMethod|BindingFlags.Instance, null, new Type[]{typeof(Behave.Runtime.Tree), typeof(string), typeof(float), typeof(Behave.Runtime.IAgent), typeof(object)}, null);
            if (init==null || init.ReturnType!=typeof(Behave.Runtime.BehaveResult))
            {
                init = null;
            }
            tick = t.GetMethod("TickMoveToDestinationAction", BindingFlags.Public|BindingFlags.InvokeMethod|BindingFlags.Instance, null, new Type[]{typeof(Behave.Runtime.Tree), typeof(string), typeof(float), typeof(Behave.Runtime.IAgent), typeof(object)}, null);
            if (tick==null || tick.ReturnType!=typeof(Behave.Runtime.BehaveResult))
            {
                tick = null;
            }
            reset = t.GetMethod("ResetMoveToDestinationAction", BindingFlags.Public|BindingFlags.InvokeMethod|BindingFlags.Instance, null, new Type[]{typeof(Behave.Runtime.Tree), typeof(string), typeof(float), typeof(Behave.Runtime.IAgent), typeof(object)}, null);
            if (reset==null || reset.ReturnType!=typeof(void))
            {
                reset = null;
            }
            if (init==null)
            {
                init = t.GetMethod("InitMoveToDestinationAction", BindingFlags.Public|BindingFlags.InvokeMethod|BindingFlags.Instance, null, new Type[]{typeof(Behave.Runtime.Tree)}, null);
                if (init==null || init.ReturnType!=typeof(Behave.Runtime.BehaveResult))
                {
                    init = null;
                }
                isInitShort = init!=null;
            }
            if (tick==null)
            {
                tick = t.GetMethod("TickMoveToDestinationAction", BindingFlags.Public|BindingFlags.InvokeMethod|BindingFlags.Instance, null, new Type[]{typeof(Behave.Runtime.Tree)}, null);
                if (tick==null || tick.ReturnType!=typeof(Behave.Runtime.BehaveResult))
                {
                    tick = null;
                }
                isTickShort = tick!=null;
            }
            if (reset==null)
            {
                reset = t.GetMethod("ResetMoveToDestinationAction", BindingFlags.Public|BindingFlags.InvokeMethod|BindingFlags.Instance, null, new Type[]{typeof(Behave.Runtime.Tree)}, null);
                if (reset==null || reset.ReturnType!=typeof(void))
                {
                    reset = null;
                }
                isResetShort = reset!=null;
            }
            pi = t.GetProperty("MoveToDestinationAction", BindingFlags.Public|BindingFlags.InvokeMethod|BindingFlags.Instance, null, typeof(BehaveResult), new Type[]{}, null);
            if (pi!=null)
            {
                if (tick==null)
                {
                    tick = pi.GetGetMethod();
                    isTickProperty = true;
                }
                if (reset==null)
                {
                    reset = pi.GetSetMethod();
                    isResetProperty = true;
                }
            }
            if (init!=null)
            {
                if (isInitShort)
                {
                    SetInitForward(5, (TickForwardShort)Delegate.CreateDelegate(typeof(TickForwardShort), target, init));
                }
                else
                {
                    SetInitForward(5, (TickForward)Delegate.CreateDelegate(typeof(TickForward), target, init));
                }
            }
            if (tick!=null)
            {
                if (isTickProperty)
                {
                    SetTickForward(5, (TickForwardProperty)Delegate.CreateDelegate(typeof(TickForwardProperty), target, tick));
                }
                else if (isTickShort)
                {
                    SetTickForward(5, (TickForwardShort)Delegate.CreateDelegate(typeof(TickForwardShort), target, tick));
                }
                else
                {
                    SetTickForward(5, (TickForward)Delegate.CreateDelegate(typeof(TickForward), target, tick));
                }
            }
            if (reset!=null)
            {
                if (isResetProperty)
                {
                    SetResetForward(5, (ResetForwardProperty)Delegate.CreateDelegate(typeof(ResetForwardProperty), target, reset));
                }
                else if (isResetShort)
                {
                    SetResetForward(5, (ResetForwardShort)Delegate.CreateDelegate(typeof(ResetForwardShort), target, reset));
                }
                else
                {
                    SetResetForward(5, (ResetForward)Delegate.CreateDelegate(typeof(ResetForward), target, reset));
                }
            }
            isInitShort = false;isTickShort = false;isResetShort = false;isTickProperty = false;isResetProperty = false;
            // Same three-stage lookup for the CheckHPAndLookAround members, bound to id 11.
            init = t.GetMethod("InitCheckHPAndLookAroundAction", BindingFlags.Public|BindingFlags.InvokeMethod|BindingFlags.Instance, null, new Type[]{typeof(Behave.Runtime.Tree), typeof(string), typeof(float), typeof(Behave.Runtime.IAgent), typeof(object)}, null);
            if (init==null || init.ReturnType!=typeof(Behave.Runtime.BehaveResult))
            {
                init = null;
            }
            tick = t.GetMethod("TickCheckHPAndLookAroundAction", BindingFlags.Public|BindingFlags.InvokeMethod|BindingFlags.Instance, null, new Type[]{typeof(Behave.Runtime.Tree), typeof(string), typeof(float), typeof(Behave.Runtime.IAgent), typeof(object)}, null);
            if (tick==null || tick.ReturnType!=typeof(Behave.Runtime.BehaveResult))
            {
                tick = null;
            }
            reset = t.GetMethod("ResetCheckHPAndLookAroundAction", BindingFlags.Public|BindingFlags.InvokeMethod|BindingFlags.Instance, null, new Type[]{typeof(Behave.Runtime.Tree), typeof(string), typeof(float), typeof(Behave.Runtime.IAgent), typeof(object)}, null);
            if (reset==null || reset.ReturnType!=typeof(void))
            {
                reset = null;
            }
            if (init==null)
            {
                init = t.GetMethod("InitCheckHPAndLookAroundAction", BindingFlags.Public|BindingFlags.InvokeMethod|BindingFlags.Instance, null, new Type[]{typeof(Behave.Runtime.Tree)}, null);
                if (init==null || init.ReturnType!=typeof(Behave.Runtime.BehaveResult))
                {
                    init = null;
                }
                isInitShort = init!=null;
            }
            if (tick==null)
            {
                tick = t.GetMethod("TickCheckHPAndLookAroundAction", BindingFlags.Public|BindingFlags.InvokeMethod|BindingFlags.Instance, null, new Type[]{typeof(Behave.Runtime.Tree)}, null);
                if (tick==null || tick.ReturnType!=typeof(Behave.Runtime.BehaveResult))
                {
                    tick = null;
                }
                isTickShort = tick!=null;
            }
            if (reset==null)
            {
                reset = t.GetMethod("ResetCheckHPAndLookAroundAction", BindingFlags.Public|BindingFlags.InvokeMethod|BindingFlags.Instance, null, new Type[]{typeof(Behave.Runtime.Tree)}, null);
                if (reset==null || reset.ReturnType!=typeof(void))
                {
                    reset = null;
                }
                isResetShort = reset!=null;
            }
            pi = t.GetProperty("CheckHPAndLookAroundAction", BindingFlags.Public|BindingFlags.InvokeMethod|BindingFlags.Instance, null, typeof(BehaveResult), new Type[]{}, null);
            if (pi!=null)
            {
                if (tick==null)
                {
                    tick = pi.GetGetMethod();
                    isTickProperty = true;
                }
                if (reset==null)
                {
                    reset = pi.GetSetMethod();
                    isResetProperty = true;
                }
            }
            if (init!=null)
            {
                if (isInitShort)
                {
                    SetInitForward(11, (TickForwardShort)Delegate.CreateDelegate(typeof(TickForwardShort), target, init));
                }
                else
                {
                    SetInitForward(11, (TickForward)Delegate.CreateDelegate(typeof(TickForward), target, init));
                }
            }
            if (tick!=null)
            {
                if (isTickProperty)
                {
                    SetTickForward(11, (TickForwardProperty)Delegate.CreateDelegate(typeof(TickForwardProperty), target, tick));
                }
                else if (isTickShort)
                {
                    SetTickForward(11, (TickForwardShort)Delegate.CreateDelegate(typeof(TickForwardShort), target, tick));
                }
                else
                {
                    SetTickForward(11, (TickForward)Delegate.CreateDelegate(typeof(TickForward), target, tick));
                }
            }
            if (reset!=null)
            {
                if (isResetProperty)
                {
                    SetResetForward(11, (ResetForwardProperty)Delegate.CreateDelegate(typeof(ResetForwardProperty), target, reset));
                }
                else if (isResetShort)
                {
                    SetResetForward(11, (ResetForwardShort)Delegate.CreateDelegate(typeof(ResetForwardShort), target, reset));
                }
                else
                {
                    SetResetForward(11, (ResetForward)Delegate.CreateDelegate(typeof(ResetForward), target, reset));
                }
            }
        }
    }

    /// <summary>
    /// Clears all 24 slots. After this, TickAgent and ResetAgent send every id to agent.Tick and
    /// agent.Reset until handlers are bound again.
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
        AIFMoveToDestination = null;
        AIFSMoveToDestination = null;
        ATFMoveToDestination = null;
        ATFSMoveToDestination = null;
        ATFPMoveToDestination = null;
        ARFMoveToDestination = null;
        ARFSMoveToDestination = null;
        ARFPMoveToDestination = null;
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
    /// Sequence node: ticks one child per call in index order and returns Failure as soon as a
    /// child fails. Example: call 1, Tick2 succeeds, so idx0 becomes 1 and Running is returned.
    /// Call 2, Tick4 succeeds, so idx0 becomes 2, Reset0 runs and Success is returned.
    /// </summary>
    private Behave.Runtime.BehaveResult Tick0(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        // Arms Reset0 so that a later reset from Tick3 or Reset3 restores the index and resets the
        // children.
        rst0 = true;
        Behave.Runtime.BehaveResult result;
        switch (idx0)
        {
            case 0:
                result = Tick2(agent, sender, data);
                break;
            case 1:
                result = Tick4(agent, sender, data);
                break;
            // An index past the last child counts as a finished sequence: it is reset and reported
            // as Success.
            default:
            {
                Reset0(agent, sender, data);
                return Behave.Runtime.BehaveResult.Success;
            }
        }
        switch (result)
        {
            case Behave.Runtime.BehaveResult.Success:
            {
                idx0 += 1;
                // Two children, so index 2 means both have succeeded.
                if (idx0 >= 2)
                {
                    Reset0(agent, sender, data);
                    return Behave.Runtime.BehaveResult.Success;
                }
                // After one child succeeds, the next child is not started in the same call. It
                // first runs on the following Tick.
                return Behave.Runtime.BehaveResult.Running;
            }
            case Behave.Runtime.BehaveResult.Failure:
            {
                // A failed child ends the whole sequence. Reset0 also resets the child that did
                // not run, but its guard makes that a no-op.
                Reset0(agent, sender, data);
                return Behave.Runtime.BehaveResult.Failure;
            }
            // A Running child keeps idx0 unchanged, so the same child is ticked again next time.
            default:
                return Behave.Runtime.BehaveResult.Running;
        }
    }

    /// <summary>
    /// Sets the index back to 0 and resets both children. Skipped entirely unless Tick0 ran since
    /// the last reset.
    /// </summary>
    private void Reset0(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        if(rst0 == false)
        {
            return;
        }
        idx0 = 0;
        Reset2(agent, sender, data);
        Reset4(agent, sender, data);
        rst0 = false;
    }

    /// <summary>
    /// Leaf for action 11 (CheckHPAndLookAround). The call goes through the sender, so a parent
    /// tree that drives this one handles the dispatch.
    /// </summary>
    private Behave.Runtime.BehaveResult Tick1(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        rst1 = true;
        // Leaves pass an empty string and 0 as the string and float parameters, so handlers for
        // these actions receive no per-node values.
        var result = sender.TickAgent(agent, 11, init1, sender, string.Empty, 0f, data);
        sender.LastTickedAction=11;
        // Running keeps init false, so the next call continues the action without re-running its
        // init handler. Any final result makes the next call start fresh.
        init1 = result != Behave.Runtime.BehaveResult.Running;
        if (result == Behave.Runtime.BehaveResult.Failure)
        {
            // Resetting on a final result calls ResetAgent for action 11 right away. Reset1 clears
            // rst1, so a following Reset3 does not reset it again.
            Reset1(agent, sender, data);
            return Behave.Runtime.BehaveResult.Failure;
        }
        if (result == Behave.Runtime.BehaveResult.Success)
        {
            Reset1(agent, sender, data);
            return Behave.Runtime.BehaveResult.Success;
        }
        return Behave.Runtime.BehaveResult.Running;
    }

    /// <summary>
    /// Restores the init flag and lets the agent reset action 11, but only if Tick1 ran since the
    /// last reset.
    /// </summary>
    private void Reset1(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        if(rst1 == false)
        {
            return;
        }
        init1 = true;
        sender.ResetAgent(agent, 11, sender, string.Empty, 0f, data);
        rst1 = false;
    }

    /// <summary>
    /// Leaf for action 4 (FollowAndAttackTarget), the first child of the sequence. It follows the
    /// same init and reset rules as Tick1.
    /// </summary>
    private Behave.Runtime.BehaveResult Tick2(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        rst2 = true;
        var result = sender.TickAgent(agent, 4, init2, sender, string.Empty, 0f, data);
        sender.LastTickedAction=4;
        init2 = result != Behave.Runtime.BehaveResult.Running;
        if (result == Behave.Runtime.BehaveResult.Failure)
        {
            Reset2(agent, sender, data);
            return Behave.Runtime.BehaveResult.Failure;
        }
        if (result == Behave.Runtime.BehaveResult.Success)
        {
            Reset2(agent, sender, data);
            return Behave.Runtime.BehaveResult.Success;
        }
        return Behave.Runtime.BehaveResult.Running;
    }

    /// <summary>
    /// Restores the init flag and resets action 4 through the sender. Skipped unless Tick2 ran
    /// since the last reset.
    /// </summary>
    private void Reset2(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        if(rst2 == false)
        {
            return;
        }
        init2 = true;
        sender.ResetAgent(agent, 4, sender, string.Empty, 0f, data);
        rst2 = false;
    }

    /// <summary>
    /// Root node: ticks both branches in the same call, action 11 first and then the sequence,
    /// skipping any branch that already failed. Example: call 1, action 11 returns Running and
    /// action 4 succeeds, so the result is Running. Call 2, action 11 fails and action 5 succeeds,
    /// so stop is set and the result is Success.
    /// </summary>
    private Behave.Runtime.BehaveResult Tick3(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        rst3 = true;
        bool stop = false;
        // The sequence is still ticked in the same call even when this branch succeeds, so both
        // branches advance before the result is decided.
        if (comp3_0 == false)
        {
            var result = Tick1(agent, sender, data);
            if (result == Behave.Runtime.BehaveResult.Failure)
            {
                // A failed branch is marked and skipped on later calls. The root keeps running on
                // the other branch alone.
                comp3_0 = true;
            }
            else if (result == Behave.Runtime.BehaveResult.Success)
            {
                stop = true;
            }
        }
        if (comp3_1 == false)
        {
            var result = Tick0(agent, sender, data);
            if (result == Behave.Runtime.BehaveResult.Failure)
            {
                comp3_1 = true;
            }
            else if (result == Behave.Runtime.BehaveResult.Success)
            {
                stop = true;
            }
        }
        // Success takes priority: one branch succeeding in this call finishes the root, even if
        // the other branch failed in the same call.
        if (stop)
        {
            Reset3(agent, sender, data);
            return Behave.Runtime.BehaveResult.Success;
        }
        // Failure only when both branches have failed, whether in the same call or across calls.
        if (comp3_0 && comp3_1)
        {
            Reset3(agent, sender, data);
            return Behave.Runtime.BehaveResult.Failure;
        }
        return Behave.Runtime.BehaveResult.Running;
    }

    /// <summary>
    /// Clears both failure marks and resets each branch. The branch guards skip branches that
    /// already reset themselves on finishing.
    /// </summary>
    private void Reset3(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        if(rst3 == false)
        {
            return;
        }
        comp3_0 = false;
        comp3_1 = false;
        Reset1(agent, sender, data);
        Reset0(agent, sender, data);
        rst3 = false;
    }

    /// <summary>
    /// Leaf for action 5 (MoveToDestination), the second child of the sequence. It is first reached
    /// on the call after action 4 succeeds.
    /// </summary>
    private Behave.Runtime.BehaveResult Tick4(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        rst4 = true;
        var result = sender.TickAgent(agent, 5, init4, sender, string.Empty, 0f, data);
        sender.LastTickedAction=5;
        init4 = result != Behave.Runtime.BehaveResult.Running;
        if (result == Behave.Runtime.BehaveResult.Failure)
        {
            Reset4(agent, sender, data);
            return Behave.Runtime.BehaveResult.Failure;
        }
        if (result == Behave.Runtime.BehaveResult.Success)
        {
            Reset4(agent, sender, data);
            return Behave.Runtime.BehaveResult.Success;
        }
        return Behave.Runtime.BehaveResult.Running;
    }

    /// <summary>
    /// Restores the init flag and resets action 5 through the sender. Skipped unless Tick4 ran
    /// since the last reset, so a sequence that failed on action 4 never resets action 5.
    /// </summary>
    private void Reset4(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        if(rst4 == false)
        {
            return;
        }
        init4 = true;
        sender.ResetAgent(agent, 5, sender, string.Empty, 0f, data);
        rst4 = false;
    }
}
