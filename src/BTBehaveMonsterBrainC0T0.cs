/*
 * Runs a fixed behavior tree that first tries one action and, if it fails, tries a second action
 * guarded by a decorator, handing each leaf to handlers on an agent. Tick enters Tick3, a
 * two-child selector that advances one child per tick; Tick0 and Tick2 call sender.TickAgent with
 * ids 1 and 13, and Tick2 ticks the action with id 2 through Tick1. TickAgent and ResetAgent route
 * each id to a registered delegate, preferring the full-signature form, then the one-argument
 * form, then the property form, and fall back to agent.Tick or agent.Reset. Delegates come from
 * the Set methods or from ReflectForwards, which binds public methods and properties found by name
 * on a target object. The init, rst and idx fields carry state between ticks, so Reset must run
 * before the tree starts over from its first child.
 */
using System;
using System.Reflection;
using Behave.Runtime;

#pragma warning disable 1591

/// <summary>
/// Ids 1 and 2 are actions and 13 is a decorator; the same ids must be kept in step across the Tick
/// methods, TickAgent, ResetAgent, every Set method and ReflectForwards.
/// </summary>
public class BTBehaveMonsterBrainC0T0 : Tree
{
	/// <summary>
	/// Written by Tick on every call, so it holds the time of the latest pass, not of the latest
	/// finished one.
	/// </summary>
	private float lastTickTime = 0;
	/// <summary>
	/// Holds the int value of whichever of LastTickedAction or LastTickedDecorator was assigned
	/// most recently.
	/// </summary>
	private int lastTicked = 0;
	/// <summary>
	/// Copied from the sender's context at the start of each Tick and put back to Unknown by Reset.
	/// </summary>
	private BLBehaveMonsterBrain.ContextType activeContext = BLBehaveMonsterBrain.ContextType.Unknown;
    /// <summary>
    /// Mirrors the init flag passed to the most recent TickAgent call and stays set after that call
    /// returns.
    /// </summary>
    private bool m_Init = false;

	/// <summary>
	/// Handler slots for node id 1. Within each of init, tick and reset, TickAgent and ResetAgent
	/// try these slots in declaration order, so the full-signature delegate wins over the
	/// one-argument one, which wins over the property one.
	/// </summary>
	private TickForward AIFCheckAttackPlayer;
	private TickForwardShort AIFSCheckAttackPlayer;
	private TickForward ATFCheckAttackPlayer;
	private TickForwardShort ATFSCheckAttackPlayer;
	private TickForwardProperty ATFPCheckAttackPlayer;
	private ResetForward ARFCheckAttackPlayer;
	private ResetForwardShort ARFSCheckAttackPlayer;
	private ResetForwardProperty ARFPCheckAttackPlayer;
	/// <summary>
	/// Handler slots for node id 2, laid out and searched the same way as those for id 1.
	/// </summary>
	private TickForward AIFMoveToTarget;
	private TickForwardShort AIFSMoveToTarget;
	private TickForward ATFMoveToTarget;
	private TickForwardShort ATFSMoveToTarget;
	private TickForwardProperty ATFPMoveToTarget;
	private ResetForward ARFMoveToTarget;
	private ResetForwardShort ARFSMoveToTarget;
	private ResetForwardProperty ARFPMoveToTarget;
	/// <summary>
	/// Handler slots for decorator id 13, laid out and searched the same way as the action slots.
	/// </summary>
	private TickForward DIFGetAPathTarget;
	private TickForwardShort DIFSGetAPathTarget;
	private TickForward DTFGetAPathTarget;
	private TickForwardShort DTFSGetAPathTarget;
	private TickForwardProperty DTFPGetAPathTarget;
	private ResetForward DRFGetAPathTarget;
	private ResetForwardShort DRFSGetAPathTarget;
	private ResetForwardProperty DRFPGetAPathTarget;

	/// <summary>
	/// Field initializers run before this body, so the assignments below set the same starting
	/// values again; base setup through Core.Init and Init(agent) happens before any reflected
	/// handlers are bound.
	/// </summary>
	internal BTBehaveMonsterBrainC0T0(IAgent agent, bool reflectAgent)
	{
		activeComponent = -1;
		activeID = -1;
        lastTickedAction = BLBehaveMonsterBrain.ActionType.Unknown;
        lastTickedDecorator = BLBehaveMonsterBrain.DecoratorType.Unknown;
        init0 = true;
        init1 = true;
        init2 = true;
		Core.Init();
		Init (agent);
		// With reflectAgent false no handler is bound here, so every id falls through to
		// agent.Tick and agent.Reset until a Set method registers one.
		if (reflectAgent) ReflectForwards(agent);
	}

	/// <summary>
	/// Default construction binds handlers from the agent by reflection.
	/// </summary>
	internal BTBehaveMonsterBrainC0T0(IAgent agent) : this(agent, true)
	{
	}

	/// <summary>
	/// Nothing in this class assigns it after construction, so ActiveComponent reports -1.
	/// </summary>
	private int activeComponent = -1;
	/// <summary>
	/// Holds a node id only while TickAgent or ResetAgent is inside a handler or agent call, so
	/// code running in a handler can read which node invoked it; every return path puts it back to
	/// -1.
	/// </summary>
	private int activeID = -1;
	private BLBehaveMonsterBrain.ActionType lastTickedAction = BLBehaveMonsterBrain.ActionType.Unknown;
	private BLBehaveMonsterBrain.DecoratorType lastTickedDecorator = BLBehaveMonsterBrain.DecoratorType.Unknown;
	/// <summary>
	/// A true flag makes the next TickAgent call for that node pass init=true, which runs the
	/// node's init handler before its tick handler.
	/// </summary>
	private bool init0 = true;
	private bool init1 = true;
	private bool init2 = true;

	/// <summary>
	/// Binds no handlers and does not call Init, so an instance made this way relies on later Set
	/// calls or on the agent fallback.
	/// </summary>
	internal BTBehaveMonsterBrainC0T0()
	{
		Core.Init();
	}

	public override int ActiveContext
	{
		get
		{
			return (int) activeContext;
		}
	}

	/// <summary>
	/// Fixed rate of 1 reported to whatever schedules this tree.
	/// </summary>
	public override float Frequency
	{
		get
		{
			return 1;
		}
	}

	public override int ActiveID
	{
		get
		{
			return activeID;
		}
	}

	public override int LastTicked
	{
		get
		{
			return lastTicked;
		}
	}

	public override int LastTickedAction
	{
		get
		{
			return (int) lastTickedAction;
		}
		// Also overwrites lastTicked, so LastTicked follows the most recent of action or
		// decorator: Tick2 sets the decorator to 13, then Tick1 sets the action to 2, leaving
		// LastTicked at 2.
		set
		{
			lastTickedAction = (BLBehaveMonsterBrain.ActionType) value;
			lastTicked = (int)lastTickedAction;
		}
	}

	public override int LastTickedDecorator
	{
		get
		{
			return (int) lastTickedDecorator;
		}
		// Counterpart of the action setter; a later action assignment replaces the lastTicked
		// value written here.
		set
		{
			lastTickedDecorator = (BLBehaveMonsterBrain.DecoratorType) value;
			lastTicked = (int) lastTickedDecorator;
		}
	}

	public override float LastTickTime
	{
		get
		{
			return lastTickTime;
		}
	}
	
	/// <summary>
	/// Fixed tree name, also returned by ToString.
	/// </summary>
	public override string Name
	{
		get
		{
			return "SkeletonWorld.HitAndRun";
		}
	}
	
	public override string ToString()
	{
		return Name;
	}

	public override int ActiveComponent
	{
		get
		{
			return activeComponent;
		}
	}

	/// <summary>
	/// Lets a handler or agent tell whether the current or latest TickAgent call was an initial
	/// one.
	/// </summary>
	public override bool TickInit
	{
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
	/// Reports no debug support; the three object properties below return null in every case.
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
	/// Entry point for a whole pass over the tree. A finished result triggers Reset only when this
	/// tree is its own sender; when another tree passes itself as sender, no Reset is done here.
	/// </summary>
	public override BehaveResult Tick (IAgent agent, Tree sender, object data)
	{
        // The context is taken from the sender so a tree ticked by another tree reports the outer
        // context.
        this.activeContext = (BLBehaveMonsterBrain.ContextType) sender.ActiveContext;
        this.lastTickTime = Resources.Time;

		// Tick3 already resets its nodes when it finishes, so the following Reset finds rst3 false
		// and its net effect is clearing the last-ticked fields and the context.
		BehaveResult result = Tick3(agent, sender, data);
		if (result != BehaveResult.Running && sender == this) Reset(agent, sender, data);
		
		return result;
	}

	/// <summary>
	/// Clears what ActiveContext, LastTickedAction and LastTickedDecorator report, then resets the
	/// node chain; the node resets skip nodes whose rst flag is false.
	/// </summary>
	public override void Reset (IAgent agent, Tree sender, object data)
	{
        this.lastTickedAction = BLBehaveMonsterBrain.ActionType.Unknown;
        this.lastTickedDecorator = BLBehaveMonsterBrain.DecoratorType.Unknown;
        this.activeContext = BLBehaveMonsterBrain.ContextType.Unknown;

		Reset3(agent, sender, data);
	}

	/// <summary>
	/// Runs the handler for one node id. With init true, the init handler runs first and a Failure
	/// from it ends the call with Failure; Success or Running from it lets the tick handler run in
	/// the same call. The first non-null tick slot gives the result; ids other than 1, 2 and 13, or
	/// ids with no tick slot set, go to agent.Tick with the same init flag.
	/// </summary>
	public override BehaveResult TickAgent (IAgent agent, int id, bool init, Tree sender, string stringParameter, float floatParameter, object data)
	{
		// Set before any handler runs so ActiveID is valid inside it.
		activeID = id;
		this.m_Init = init;

		switch (id)
		{
			// BehaveMonsterBrain.ActionType.CheckAttackPlayer
			case 1:
				// With no init handler of either form, init is skipped and only the tick step
				// runs.
				if (init)
				{
					if (AIFCheckAttackPlayer != null)
					{
						if (AIFCheckAttackPlayer(sender, stringParameter, floatParameter, agent, data) == BehaveResult.Failure)
						{
							activeID = -1;
							return BehaveResult.Failure;
						}
					}
					else if (AIFSCheckAttackPlayer != null)
					{
						if (AIFSCheckAttackPlayer(sender) == BehaveResult.Failure)
						{
							activeID = -1;
							return BehaveResult.Failure;
						}					
					}
				}
				// Tick forms are tried in a fixed order; only the first non-null one is called.
				if (ATFCheckAttackPlayer != null)
				{
					BehaveResult result = ATFCheckAttackPlayer(sender, stringParameter, floatParameter, agent, data);
					activeID = -1;
					return result;
				}
				else if (ATFSCheckAttackPlayer != null)
				{
					BehaveResult result = ATFSCheckAttackPlayer(sender);
					activeID = -1;
					return result;
				}
				else if (ATFPCheckAttackPlayer != null)
				{
					// The property form takes no arguments, so sender, parameters and data are not
					// passed to it.
					BehaveResult result = ATFPCheckAttackPlayer();
					activeID = -1;
					return result;
				}
				// Reached when no tick handler is set; even if an init handler just ran,
				// agent.Tick is then called with the same init flag.
				break;
			// BehaveMonsterBrain.ActionType.MoveToTarget
			case 2:
				if (init)
				{
					if (AIFMoveToTarget != null)
					{
						if (AIFMoveToTarget(sender, stringParameter, floatParameter, agent, data) == BehaveResult.Failure)
						{
							activeID = -1;
							return BehaveResult.Failure;
						}
					}
					else if (AIFSMoveToTarget != null)
					{
						if (AIFSMoveToTarget(sender) == BehaveResult.Failure)
						{
							activeID = -1;
							return BehaveResult.Failure;
						}					
					}
				}
				if (ATFMoveToTarget != null)
				{
					BehaveResult result = ATFMoveToTarget(sender, stringParameter, floatParameter, agent, data);
					activeID = -1;
					return result;
				}
				else if (ATFSMoveToTarget != null)
				{
					BehaveResult result = ATFSMoveToTarget(sender);
					activeID = -1;
					return result;
				}
				else if (ATFPMoveToTarget != null)
				{
					BehaveResult result = ATFPMoveToTarget();
					activeID = -1;
					return result;
				}
				break;
			// BehaveMonsterBrain.DecoratorType.GetAPathTarget
			case 13:
				if (init)
				{
					if (DIFGetAPathTarget != null)
					{
						if (DIFGetAPathTarget(sender, stringParameter, floatParameter, agent, data) == BehaveResult.Failure)
						{
							activeID = -1;
							return BehaveResult.Failure;
						}
					}
					else if (DIFSGetAPathTarget != null)
					{
						if (DIFSGetAPathTarget(sender) == BehaveResult.Failure)
						{
							activeID = -1;
							return BehaveResult.Failure;
						}					
					}
				}
				if (DTFGetAPathTarget != null)
				{
					BehaveResult result = DTFGetAPathTarget(sender, stringParameter, floatParameter, agent, data);
					activeID = -1;
					return result;
				}
				else if (DTFSGetAPathTarget != null)
				{
					BehaveResult result = DTFSGetAPathTarget(sender);
					activeID = -1;
					return result;
				}
				else if (DTFPGetAPathTarget != null)
				{
					BehaveResult result = DTFPGetAPathTarget();
					activeID = -1;
					return result;
				}
				break;
		}

		// Generic fallback: the agent receives the sender and init flag but not the id or the
		// parameters.
		BehaveResult returnResult = agent.Tick(sender, init);
		activeID = -1;
		return returnResult;
	}

	/// <summary>
	/// Same routing as TickAgent for resets: the first non-null reset slot for the id is called,
	/// otherwise agent.Reset.
	/// </summary>
	public override void ResetAgent (IAgent agent, int id, Tree sender, string stringParameter, float floatParameter, object data)
	{
		activeID = id;
		switch (id)
		{
			// BehaveMonsterBrain.ActionType.CheckAttackPlayer
			case 1:
				if (ARFCheckAttackPlayer != null)
				{
					ARFCheckAttackPlayer(sender, stringParameter, floatParameter, agent, data);
					activeID = -1;
					return;
				}
				else if (ARFSCheckAttackPlayer != null)
				{
					ARFSCheckAttackPlayer(sender);
					activeID = -1;
					return;
				}
				else if (ARFPCheckAttackPlayer != null)
				{
					// The property form is the BehaveResult property's setter, so a reset is done
					// by assigning Success to it.
					ARFPCheckAttackPlayer(BehaveResult.Success);
					activeID = -1;
					return;
				}
				break;
			// BehaveMonsterBrain.ActionType.MoveToTarget
			case 2:
				if (ARFMoveToTarget != null)
				{
					ARFMoveToTarget(sender, stringParameter, floatParameter, agent, data);
					activeID = -1;
					return;
				}
				else if (ARFSMoveToTarget != null)
				{
					ARFSMoveToTarget(sender);
					activeID = -1;
					return;
				}
				else if (ARFPMoveToTarget != null)
				{
					ARFPMoveToTarget(BehaveResult.Success);
					activeID = -1;
					return;
				}
				break;
			// BehaveMonsterBrain.DecoratorType.GetAPathTarget
			case 13:
				if (DRFGetAPathTarget != null)
				{
					DRFGetAPathTarget(sender, stringParameter, floatParameter, agent, data);
					activeID = -1;
					return;
				}
				else if (DRFSGetAPathTarget != null)
				{
					DRFSGetAPathTarget(sender);
					activeID = -1;
					return;
				}
				else if (DRFPGetAPathTarget != null)
				{
					DRFPGetAPathTarget(BehaveResult.Success);
					activeID = -1;
					return;
				}
				break;
		}

		// Also reached for ids 1, 2 and 13 when none of their reset slots is set.
		agent.Reset(sender);
		activeID = -1;
	}

    /// <summary>
    /// A non-null handler clears the one-argument init slot so TickAgent cannot pick a stale one;
    /// passing null clears only this slot and leaves any one-argument handler in effect. Init has
    /// no property form.
    /// </summary>
    public override void SetInitForward(int id, TickForward init)
    {
        switch (id)
        {
            // BehaveMonsterBrain.ActionType.CheckAttackPlayer
            case 1:
                AIFCheckAttackPlayer = init;
                if (init != null)
                    AIFSCheckAttackPlayer = null;
                break;
            // BehaveMonsterBrain.ActionType.MoveToTarget
            case 2:
                AIFMoveToTarget = init;
                if (init != null)
                    AIFSMoveToTarget = null;
                break;
            // BehaveMonsterBrain.DecoratorType.GetAPathTarget
            case 13:
                DIFGetAPathTarget = init;
                if (init != null)
                    DIFSGetAPathTarget = null;
                break;
            // Unknown ids change no slot; the log line reports whether the library classes the id
            // as an action or a decorator.
            default:
                Resources.LogError("Unable to register init forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// A non-null handler clears both the one-argument and property tick slots for the id; null
    /// clears this slot only.
    /// </summary>
    public override void SetTickForward(int id, TickForward tick)
    {
        switch (id)
        {
            // BehaveMonsterBrain.ActionType.CheckAttackPlayer
            case 1:
                ATFCheckAttackPlayer = tick;
                if (tick != null)
                    ATFSCheckAttackPlayer = null;
                if (tick != null)
                    ATFPCheckAttackPlayer = null;
                break;
            // BehaveMonsterBrain.ActionType.MoveToTarget
            case 2:
                ATFMoveToTarget = tick;
                if (tick != null)
                    ATFSMoveToTarget = null;
                if (tick != null)
                    ATFPMoveToTarget = null;
                break;
            // BehaveMonsterBrain.DecoratorType.GetAPathTarget
            case 13:
                DTFGetAPathTarget = tick;
                if (tick != null)
                    DTFSGetAPathTarget = null;
                if (tick != null)
                    DTFPGetAPathTarget = null;
                break;
            default:
                Resources.LogError("Unable to register tick forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// A non-null handler clears both other reset forms for the id; null clears this slot only.
    /// </summary>
    public override void SetResetForward(int id, ResetForward reset)
    {
        switch (id)
        {
            // BehaveMonsterBrain.ActionType.CheckAttackPlayer
            case 1:
                ARFCheckAttackPlayer = reset;
                if (reset != null)
                    ARFSCheckAttackPlayer = null;
                if (reset != null)
                    ARFPCheckAttackPlayer = null;
                break;
            // BehaveMonsterBrain.ActionType.MoveToTarget
            case 2:
                ARFMoveToTarget = reset;
                if (reset != null)
                    ARFSMoveToTarget = null;
                if (reset != null)
                    ARFPMoveToTarget = null;
                break;
            // BehaveMonsterBrain.DecoratorType.GetAPathTarget
            case 13:
                DRFGetAPathTarget = reset;
                if (reset != null)
                    DRFSGetAPathTarget = null;
                if (reset != null)
                    DRFPGetAPathTarget = null;
                break;
            default:
                Resources.LogError("Unable to register reset forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// Mirror of the full-signature init setter: a non-null one-argument handler clears the
    /// full-signature slot.
    /// </summary>
    public override void SetInitForward(int id, TickForwardShort init)
    {
        switch (id)
        {
            // BehaveMonsterBrain.ActionType.CheckAttackPlayer
            case 1:
                AIFSCheckAttackPlayer = init;
                if (init != null)
                    AIFCheckAttackPlayer = null;
                break;
            // BehaveMonsterBrain.ActionType.MoveToTarget
            case 2:
                AIFSMoveToTarget = init;
                if (init != null)
                    AIFMoveToTarget = null;
                break;
            // BehaveMonsterBrain.DecoratorType.GetAPathTarget
            case 13:
                DIFSGetAPathTarget = init;
                if (init != null)
                    DIFGetAPathTarget = null;
                break;
            default:
                Resources.LogError("Unable to register init forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// A non-null one-argument tick handler clears the full-signature and property slots.
    /// </summary>
    public override void SetTickForward(int id, TickForwardShort tick)
    {
        switch (id)
        {
            // BehaveMonsterBrain.ActionType.CheckAttackPlayer
            case 1:
                ATFSCheckAttackPlayer = tick;
                if (tick != null)
                    ATFCheckAttackPlayer = null;
                if (tick != null)
                    ATFPCheckAttackPlayer = null;
                break;
            // BehaveMonsterBrain.ActionType.MoveToTarget
            case 2:
                ATFSMoveToTarget = tick;
                if (tick != null)
                    ATFMoveToTarget = null;
                if (tick != null)
                    ATFPMoveToTarget = null;
                break;
            // BehaveMonsterBrain.DecoratorType.GetAPathTarget
            case 13:
                DTFSGetAPathTarget = tick;
                if (tick != null)
                    DTFGetAPathTarget = null;
                if (tick != null)
                    DTFPGetAPathTarget = null;
                break;
            default:
                Resources.LogError("Unable to register tick forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// A non-null one-argument reset handler clears the full-signature and property slots.
    /// </summary>
    public override void SetResetForward(int id, ResetForwardShort reset)
    {
        switch (id)
        {
            // BehaveMonsterBrain.ActionType.CheckAttackPlayer
            case 1:
                ARFSCheckAttackPlayer = reset;
                if (reset != null)
                    ARFCheckAttackPlayer = null;
                if (reset != null)
                    ARFPCheckAttackPlayer = null;
                break;
            // BehaveMonsterBrain.ActionType.MoveToTarget
            case 2:
                ARFSMoveToTarget = reset;
                if (reset != null)
                    ARFMoveToTarget = null;
                if (reset != null)
                    ARFPMoveToTarget = null;
                break;
            // BehaveMonsterBrain.DecoratorType.GetAPathTarget
            case 13:
                DRFSGetAPathTarget = reset;
                if (reset != null)
                    DRFGetAPathTarget = null;
                if (reset != null)
                    DRFPGetAPathTarget = null;
                break;
            default:
                Resources.LogError("Unable to register reset forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// A non-null property getter becomes the only tick handler for the id by clearing both method
    /// forms.
    /// </summary>
    public override void SetTickForward(int id, TickForwardProperty tick)
    {
        switch (id)
        {
            // BehaveMonsterBrain.ActionType.CheckAttackPlayer
            case 1:
                ATFPCheckAttackPlayer = tick;
                if (tick != null)
                    ATFCheckAttackPlayer = null;
                if (tick != null)
                    ATFSCheckAttackPlayer = null;
                break;
            // BehaveMonsterBrain.ActionType.MoveToTarget
            case 2:
                ATFPMoveToTarget = tick;
                if (tick != null)
                    ATFMoveToTarget = null;
                if (tick != null)
                    ATFSMoveToTarget = null;
                break;
            // BehaveMonsterBrain.DecoratorType.GetAPathTarget
            case 13:
                DTFPGetAPathTarget = tick;
                if (tick != null)
                    DTFGetAPathTarget = null;
                if (tick != null)
                    DTFSGetAPathTarget = null;
                break;
            default:
                Resources.LogError("Unable to register tick forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }

    /// <summary>
    /// A non-null property setter becomes the only reset handler for the id by clearing both method
    /// forms.
    /// </summary>
    public override void SetResetForward(int id, ResetForwardProperty reset)
    {
        switch (id)
        {
            // BehaveMonsterBrain.ActionType.CheckAttackPlayer
            case 1:
                ARFPCheckAttackPlayer = reset;
                if (reset != null)
                    ARFCheckAttackPlayer = null;
                if (reset != null)
                    ARFSCheckAttackPlayer = null;
                break;
            // BehaveMonsterBrain.ActionType.MoveToTarget
            case 2:
                ARFPMoveToTarget = reset;
                if (reset != null)
                    ARFMoveToTarget = null;
                if (reset != null)
                    ARFSMoveToTarget = null;
                break;
            // BehaveMonsterBrain.DecoratorType.GetAPathTarget
            case 13:
                DRFPGetAPathTarget = reset;
                if (reset != null)
                    DRFGetAPathTarget = null;
                if (reset != null)
                    DRFSGetAPathTarget = null;
                break;
            default:
                Resources.LogError("Unable to register reset forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
                break;
        }
    }


	/// <summary>
	/// For each node, looks up public instance methods named Init, Tick or Reset plus the node name
	/// and an Action or Decorator suffix, first with the full parameter list, then with a single
	/// Tree parameter, then a BehaveResult property named after the node. Each member found is
	/// bound to target as a delegate and registered through the matching Set method, so only one
	/// form of each kind stays active.
	/// </summary>
	public override void ReflectForwards(object target)
	{
		// A null target binds nothing and leaves every existing slot as it was.
		if (target != null)
		{
			Type tType = target.GetType();
			MethodInfo init = null;
            MethodInfo tick = null;
            MethodInfo reset = null;
            bool isInitShort = false;
            bool isTickShort = false;
            bool isResetShort = false;
            bool isTickProperty = false;
            bool isResetProperty = false;
#pragma warning disable 219
			
			// BehaveMonsterBrain.ActionType.CheckAttackPlayer

			init = tType.GetMethod("InitCheckAttackPlayerAction", BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Instance, null, new Type[]{typeof(Tree),typeof(string),typeof(float),typeof(IAgent),typeof(object)}, null);
			// A method with the right name and parameters but another return type is ignored, so
			// it cannot be bound to a delegate type it does not fit.
			if (init != null && init.ReturnType != typeof(BehaveResult)) init = null;
			
			tick = tType.GetMethod("TickCheckAttackPlayerAction", BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Instance, null, new Type[]{typeof(Tree),typeof(string),typeof(float),typeof(IAgent),typeof(object)}, null);
			if (tick != null && tick.ReturnType != typeof(BehaveResult)) tick = null;
			
			reset = tType.GetMethod("ResetCheckAttackPlayerAction", BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Instance, null, new Type[]{typeof(Tree),typeof(string),typeof(float),typeof(IAgent),typeof(object)}, null);
			if (reset != null && reset.ReturnType != typeof(void)) reset = null;
			
			// The one-argument form is tried only when no usable full-signature method exists; the
			// short flag records which delegate type to build.
			if (init == null)
			{
				init = tType.GetMethod("InitCheckAttackPlayerAction", BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Instance, null, new Type[]{typeof(Tree)}, null);
				if (init != null && init.ReturnType != typeof(BehaveResult)) init = null;
				isInitShort = init != null;
			}
			
			if (tick == null)
			{
				tick = tType.GetMethod("TickCheckAttackPlayerAction", BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Instance, null, new Type[]{typeof(Tree)}, null);
				if (tick != null && tick.ReturnType != typeof(BehaveResult)) tick = null;
				isTickShort = tick != null;
			}
			
			if (reset == null)
			{
				reset = tType.GetMethod("ResetCheckAttackPlayerAction", BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Instance, null, new Type[]{typeof(Tree)}, null);
				if (reset != null && reset.ReturnType != typeof(void)) reset = null;
				isResetShort = reset != null;
			}
			
			// The property must be public, of type BehaveResult and take no index parameters. Its
			// getter stands in for a missing tick method and its setter for a missing reset
			// method; a missing accessor leaves the slot variable null, so nothing is registered
			// for it.
			PropertyInfo CheckAttackPlayerProperty = tType.GetProperty("CheckAttackPlayerAction", BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Instance, null, typeof(BehaveResult), new Type[]{}, null);
			if (CheckAttackPlayerProperty != null)
			{
                if (tick == null)
                {
                    tick = CheckAttackPlayerProperty.GetGetMethod();
                    isTickProperty = true;
                }
                if (reset == null)
                {
                    reset = CheckAttackPlayerProperty.GetSetMethod();
                    isResetProperty = true;
                }
			}
			
			// A member not found leaves its slot untouched, so reflection adds or replaces
			// handlers but never removes one registered earlier.
			if (init!=null) {
				if (isInitShort) SetInitForward( 1, (TickForwardShort) Delegate.CreateDelegate(typeof(TickForwardShort), target, init));
				else SetInitForward( 1, (TickForward) Delegate.CreateDelegate(typeof(TickForward), target, init));
			}
			if (tick!=null) {
                // The property flag is checked first because a getter also takes no Tree argument
                // and must be bound as the property delegate type.
                if (isTickProperty) SetTickForward( 1, (TickForwardProperty) Delegate.CreateDelegate(typeof(TickForwardProperty), target, tick));
                else if (isTickShort) SetTickForward( 1, (TickForwardShort) Delegate.CreateDelegate(typeof(TickForwardShort), target, tick));
				else SetTickForward( 1, (TickForward) Delegate.CreateDelegate(typeof(TickForward), target, tick));
			}
			if (reset!=null) {
                if (isResetProperty) SetResetForward(1, (ResetForwardProperty)Delegate.CreateDelegate(typeof(ResetForwardProperty), target, reset));
                else if (isResetShort) SetResetForward(1, (ResetForwardShort)Delegate.CreateDelegate(typeof(ResetForwardShort), target, reset));
				else SetResetForward( 1, (ResetForward) Delegate.CreateDelegate(typeof(ResetForward), target, reset));
			}

            // Flags are cleared so the next node's forms are decided from its own lookups; the
            // method variables are overwritten by those lookups.
            isInitShort = false;
            isTickShort = false;
            isResetShort = false;
            isTickProperty = false;
            isResetProperty = false;
			
			// BehaveMonsterBrain.ActionType.MoveToTarget

			init = tType.GetMethod("InitMoveToTargetAction", BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Instance, null, new Type[]{typeof(Tree),typeof(string),typeof(float),typeof(IAgent),typeof(object)}, null);
			if (init != null && init.ReturnType != typeof(BehaveResult)) init = null;
			
			tick = tType.GetMethod("TickMoveToTargetAction", BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Instance, null, new Type[]{typeof(Tree),typeof(string),typeof(float),typeof(IAgent),typeof(object)}, null);
			if (tick != null && tick.ReturnType != typeof(BehaveResult)) tick = null;
			
			reset = tType.GetMethod("ResetMoveToTargetAction", BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Instance, null, new Type[]{typeof(Tree),typeof(string),typeof(float),typeof(IAgent),typeof(object)}, null);
			if (reset != null && reset.ReturnType != typeof(void)) reset = null;
			
			if (init == null)
			{
				init = tType.GetMethod("InitMoveToTargetAction", BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Instance, null, new Type[]{typeof(Tree)}, null);
				if (init != null && init.ReturnType != typeof(BehaveResult)) init = null;
				isInitShort = init != null;
			}
			
			if (tick == null)
			{
				tick = tType.GetMethod("TickMoveToTargetAction", BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Instance, null, new Type[]{typeof(Tree)}, null);
				if (tick != null && tick.ReturnType != typeof(BehaveResult)) tick = null;
				isTickShort = tick != null;
			}
			
			if (reset == null)
			{
				reset = tType.GetMethod("ResetMoveToTargetAction", BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Instance, null, new Type[]{typeof(Tree)}, null);
				if (reset != null && reset.ReturnType != typeof(void)) reset = null;
				isResetShort = reset != null;
			}
			
			PropertyInfo MoveToTargetProperty = tType.GetProperty("MoveToTargetAction", BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Instance, null, typeof(BehaveResult), new Type[]{}, null);
			if (MoveToTargetProperty != null)
			{
                if (tick == null)
                {
                    tick = MoveToTargetProperty.GetGetMethod();
                    isTickProperty = true;
                }
                if (reset == null)
                {
                    reset = MoveToTargetProperty.GetSetMethod();
                    isResetProperty = true;
                }
			}
			
			if (init!=null) {
				if (isInitShort) SetInitForward( 2, (TickForwardShort) Delegate.CreateDelegate(typeof(TickForwardShort), target, init));
				else SetInitForward( 2, (TickForward) Delegate.CreateDelegate(typeof(TickForward), target, init));
			}
			if (tick!=null) {
                if (isTickProperty) SetTickForward( 2, (TickForwardProperty) Delegate.CreateDelegate(typeof(TickForwardProperty), target, tick));
                else if (isTickShort) SetTickForward( 2, (TickForwardShort) Delegate.CreateDelegate(typeof(TickForwardShort), target, tick));
				else SetTickForward( 2, (TickForward) Delegate.CreateDelegate(typeof(TickForward), target, tick));
			}
			if (reset!=null) {
                if (isResetProperty) SetResetForward(2, (ResetForwardProperty)Delegate.CreateDelegate(typeof(ResetForwardProperty), target, reset));
                else if (isResetShort) SetResetForward(2, (ResetForwardShort)Delegate.CreateDelegate(typeof(ResetForwardShort), target, reset));
				else SetResetForward( 2, (ResetForward) Delegate.CreateDelegate(typeof(ResetForward), target, reset));
			}

            isInitShort = false;
            isTickShort = false;
            isResetShort = false;
            isTickProperty = false;
            isResetProperty = false;
			
			// BehaveMonsterBrain.DecoratorType.GetAPathTarget

			init = tType.GetMethod("InitGetAPathTargetDecorator", BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Instance, null, new Type[]{typeof(Tree),typeof(string),typeof(float),typeof(IAgent),typeof(object)}, null);
			if (init != null && init.ReturnType != typeof(BehaveResult)) init = null;
			
			tick = tType.GetMethod("TickGetAPathTargetDecorator", BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Instance, null, new Type[]{typeof(Tree),typeof(string),typeof(float),typeof(IAgent),typeof(object)}, null);
			if (tick != null && tick.ReturnType != typeof(BehaveResult)) tick = null;
			
			reset = tType.GetMethod("ResetGetAPathTargetDecorator", BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Instance, null, new Type[]{typeof(Tree),typeof(string),typeof(float),typeof(IAgent),typeof(object)}, null);
			if (reset != null && reset.ReturnType != typeof(void)) reset = null;
			
			if (init == null)
			{
				init = tType.GetMethod("InitGetAPathTargetDecorator", BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Instance, null, new Type[]{typeof(Tree)}, null);
				if (init != null && init.ReturnType != typeof(BehaveResult)) init = null;
				isInitShort = init != null;
			}
			
			if (tick == null)
			{
				tick = tType.GetMethod("TickGetAPathTargetDecorator", BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Instance, null, new Type[]{typeof(Tree)}, null);
				if (tick != null && tick.ReturnType != typeof(BehaveResult)) tick = null;
				isTickShort = tick != null;
			}
			
			if (reset == null)
			{
				reset = tType.GetMethod("ResetGetAPathTargetDecorator", BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Instance, null, new Type[]{typeof(Tree)}, null);
				if (reset != null && reset.ReturnType != typeof(void)) reset = null;
				isResetShort = reset != null;
			}
			
			PropertyInfo GetAPathTargetProperty = tType.GetProperty("GetAPathTargetDecorator", BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Instance, null, typeof(BehaveResult), new Type[]{}, null);
			if (GetAPathTargetProperty != null)
			{
                if (tick == null)
                {
                    tick = GetAPathTargetProperty.GetGetMethod();
                    isTickProperty = true;
                }
                if (reset == null)
                {
                    reset = GetAPathTargetProperty.GetSetMethod();
                    isResetProperty = true;
                }
			}
			
			if (init!=null) {
				if (isInitShort) SetInitForward( 13, (TickForwardShort) Delegate.CreateDelegate(typeof(TickForwardShort), target, init));
				else SetInitForward( 13, (TickForward) Delegate.CreateDelegate(typeof(TickForward), target, init));
			}
			if (tick!=null) {
                if (isTickProperty) SetTickForward( 13, (TickForwardProperty) Delegate.CreateDelegate(typeof(TickForwardProperty), target, tick));
                else if (isTickShort) SetTickForward( 13, (TickForwardShort) Delegate.CreateDelegate(typeof(TickForwardShort), target, tick));
				else SetTickForward( 13, (TickForward) Delegate.CreateDelegate(typeof(TickForward), target, tick));
			}
			if (reset!=null) {
                if (isResetProperty) SetResetForward(13, (ResetForwardProperty)Delegate.CreateDelegate(typeof(ResetForwardProperty), target, reset));
                else if (isResetShort) SetResetForward(13, (ResetForwardShort)Delegate.CreateDelegate(typeof(ResetForwardShort), target, reset));
				else SetResetForward( 13, (ResetForward) Delegate.CreateDelegate(typeof(ResetForward), target, reset));
			}

#pragma warning restore 219
		}
	}
	/// <summary>
	/// Clears all 24 slots; afterwards every TickAgent and ResetAgent call goes to the agent
	/// fallback.
	/// </summary>
	public override void ResetForwards()
	{
        AIFCheckAttackPlayer = null;
        AIFSCheckAttackPlayer = null;
        ATFCheckAttackPlayer = null;
        ATFSCheckAttackPlayer = null;
        ATFPCheckAttackPlayer = null;
        ARFCheckAttackPlayer = null;
        ARFSCheckAttackPlayer = null;
        ARFPCheckAttackPlayer = null;
        AIFMoveToTarget = null;
        AIFSMoveToTarget = null;
        ATFMoveToTarget = null;
        ATFSMoveToTarget = null;
        ATFPMoveToTarget = null;
        ARFMoveToTarget = null;
        ARFSMoveToTarget = null;
        ARFPMoveToTarget = null;
        DIFGetAPathTarget = null;
        DIFSGetAPathTarget = null;
        DTFGetAPathTarget = null;
        DTFSGetAPathTarget = null;
        DTFPGetAPathTarget = null;
        DRFGetAPathTarget = null;
        DRFSGetAPathTarget = null;
        DRFPGetAPathTarget = null;
	}

	// BehaveMonsterBrain.ActionType.CheckAttackPlayer

	private bool rst0 = false;
	/// <summary>
	/// Leaf for id 1. rst0 marks that a reset has work to do. The call goes through sender so the
	/// sender tree's handlers are used. init0 turns false while Running, so with results Running,
	/// Running, Success the init flags passed are true, false, false, and Reset0 then sets it back
	/// to true.
	/// </summary>
	private BehaveResult Tick0(IAgent agent, Tree sender, object data)
	{
		rst0 = true;
		BehaveResult result = sender.TickAgent(agent, 1, init0, sender, string.Empty, 0, data);
		// Recorded after the call, so inside the handler LastTickedAction still shows the previous
		// value.
		sender.LastTickedAction = 1;
		init0 = result != BehaveResult.Running;

		switch (result)
		{
			case BehaveResult.Success:
				Reset0(agent, sender, data);
				return BehaveResult.Success;
			case BehaveResult.Failure:
				Reset0(agent, sender, data);
				return BehaveResult.Failure;
		}

		return BehaveResult.Running;
	}
	/// <summary>
	/// The rst0 guard makes ResetAgent for id 1 run once per run of the node; when Tick0 has
	/// already reset itself, the later Reset3 call returns here at once.
	/// </summary>
	private void Reset0(IAgent agent, Tree sender, object data)
	{
		if (!rst0) return;
		init0 = true;
		sender.ResetAgent(agent, 1, sender, string.Empty, 0, data);
		rst0 = false;
	}

	// BehaveMonsterBrain.ActionType.MoveToTarget

	private bool rst1 = false;
	/// <summary>
	/// Leaf for id 2, ticked only as the child of the decorator in Tick2; it follows the same init
	/// and reset rules as Tick0.
	/// </summary>
	private BehaveResult Tick1(IAgent agent, Tree sender, object data)
	{
		rst1 = true;
		BehaveResult result = sender.TickAgent(agent, 2, init1, sender, string.Empty, 0, data);
		sender.LastTickedAction = 2;
		init1 = result != BehaveResult.Running;

		switch (result)
		{
			case BehaveResult.Success:
				Reset1(agent, sender, data);
				return BehaveResult.Success;
			case BehaveResult.Failure:
				Reset1(agent, sender, data);
				return BehaveResult.Failure;
		}

		return BehaveResult.Running;
	}
	/// <summary>
	/// Reached both from Tick2 when the child finishes under a running decorator and from Reset2;
	/// the rst1 guard keeps the second call from resetting again.
	/// </summary>
	private void Reset1(IAgent agent, Tree sender, object data)
	{
		if (!rst1) return;
		init1 = true;
		sender.ResetAgent(agent, 2, sender, string.Empty, 0, data);
		rst1 = false;
	}

	// BehaveMonsterBrain.DecoratorType.GetAPathTarget

	private bool rst2 = false;
	/// <summary>
	/// Decorator node for id 13 wrapping the id 2 action. The decorator's own result decides
	/// whether the child runs and how the pair's result is reported. init2 is not derived from the
	/// result as in the leaves; it turns false once the child has been ticked and returns to true
	/// only through Reset2.
	/// </summary>
	private BehaveResult Tick2(IAgent agent, Tree sender, object data)
	{
		rst2 = true;
		BehaveResult result = sender.TickAgent(agent, 13, init2, sender, string.Empty, 0, data);
		sender.LastTickedDecorator = 13;

		switch (result)
		{
			// Decorator Success: the child is ticked and its finished result becomes the pair's
			// result, after both are reset.
			case BehaveResult.Success:
				
				switch (Tick1(agent, sender, data))
				{
					case BehaveResult.Success:
						Reset2(agent, sender, data);
						return BehaveResult.Success;
					case BehaveResult.Failure:
						Reset2(agent, sender, data);
						return BehaveResult.Failure;
					default:
						// While the child runs, the decorator is not re-initialised on the next
						// tick.
						init2 = false;
						return BehaveResult.Running;
				}
				
			// Decorator Failure: the child is not ticked, both are reset, and the pair reports
			// Success, which Tick3 then treats as the selector succeeding.
			case BehaveResult.Failure:
				Reset2(agent, sender, data);
				return BehaveResult.Success;
			// Decorator Running: the child is still ticked, and a finished child is reset alone so
			// it restarts next tick while the decorator carries on; for example, decorator Running
			// with child Failure gives Reset1 and an overall Running.
			default:
				switch (Tick1(agent, sender, data))
				{
					case BehaveResult.Success:
					case BehaveResult.Failure:
						Reset1(agent, sender, data);
						break;
				}
				init2 = false;
				
				return BehaveResult.Running;
		}
	}
	/// <summary>
	/// Resets the decorator and then its child; the child's own rst1 guard decides whether its
	/// reset does anything.
	/// </summary>
	private void Reset2(IAgent agent, Tree sender, object data)
	{
		if (!rst2) return;
		init2 = true;
		sender.ResetAgent(agent, 13, sender, string.Empty, 0, data);
		Reset1(agent, sender, data);
		rst2 = false;
	}
	/// <summary>
	/// Index of the selector child being tried: 0 runs Tick0, 1 runs Tick2.
	/// </summary>
	private int idx3 = 0;
	private bool rst3 = false;
	/// <summary>
	/// Selector over Tick0 and Tick2 that moves to the next child on a later tick. Trace: first
	/// tick, Tick0 fails, idx3 becomes 1 and Running is returned; second tick, Tick2 succeeds,
	/// Reset3 puts idx3 back to 0 and Success is returned; had Tick2 failed, idx3 would reach 2 and
	/// Failure would be returned after a reset.
	/// </summary>
	private BehaveResult Tick3(IAgent agent, Tree sender, object data)
	{
		rst3 = true;

		BehaveResult result;
		if (idx3 == 0)
		{
			result = Tick0(agent, sender, data);
		}
		else if (idx3 == 1)
		{
			result = Tick2(agent, sender, data);
		}
		else
		{
			// Reached only if idx3 is neither 0 nor 1 on entry; the tree is reset and reports
			// Failure.
			Reset3(agent, sender, data);
			return BehaveResult.Failure;
		}
		
		switch (result)
		{
			case BehaveResult.Failure:
				idx3++;
				// With two children, a failure of the second ends the selector.
				if (idx3 >= 2) 
				{
					Reset3(agent, sender, data);
					return BehaveResult.Failure;
				}
				// A failed first child yields Running rather than trying the next child in the
				// same tick; the next Tick call starts it.
				return BehaveResult.Running;
			case BehaveResult.Success:
				Reset3(agent, sender, data);
				return BehaveResult.Success;
			default:
				// A running child keeps idx3 unchanged, so the same child is ticked again next
				// time.
				return BehaveResult.Running;
		}
	}
	/// <summary>
	/// Returns the selector to its first child and resets both children, the first before the
	/// second; the rst3 guard makes repeat calls after a reset do nothing.
	/// </summary>
	private void Reset3(IAgent agent, Tree sender, object data)
	{
		if (!rst3) return;
		idx3 = 0;
		
		Reset0(agent, sender, data);
		Reset2(agent, sender, data);
		rst3 = false;
	}
}
