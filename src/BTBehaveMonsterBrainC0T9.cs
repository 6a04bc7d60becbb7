/*
 * Runs a two-action behaviour tree for one agent. Each tick, a root node ticks a look-around
 * action (ID 3) and, through a pass-through wrapper, a follow-and-attack action (ID 4) side by
 * side. The root fails as soon as either action fails and succeeds once both have succeeded. Every
 * action tick and reset goes through TickAgent and ResetAgent, which call the delegate registered
 * for that ID by the Set*Forward methods or ReflectForwards, or else the agent's own Tick and
 * Reset. Per-node flags carry state between ticks, and each node's reset does work only if that
 * node ticked since its last reset.
 */
using System;
using System.Reflection;
using Behave.Runtime;

/// <summary>
/// When the tree is ticked directly it passes itself as sender. When another tree ticks it, sender
/// is that other tree, and action dispatch and LastTickedAction go to the sender rather than to
/// this instance.
/// </summary>
public class BTBehaveMonsterBrainC0T9 : Behave.Runtime.Tree
{

	#region Construct & Identify

    /// <summary>
    /// Starts with no active action and with both actions armed for an init call on their first
    /// tick. It runs Core.Init, then Init(agent), and when reflectAgent is true it binds the
    /// agent's matching public members as forwards through ReflectForwards.
    /// </summary>
    internal BTBehaveMonsterBrainC0T9(Behave.Runtime.IAgent agent, bool reflectAgent) 
    {
        this.activeComponent = -1;
        this.activeID = -1;
        this.lastTickedAction = BLBehaveMonsterBrain.ActionType.Unknown;
        this.lastTickedDecorator = BLBehaveMonsterBrain.DecoratorType.Unknown;
        this.init1 = true;
        this.init3 = true;
        Behave.Runtime.Core.Init();
        this.Init(agent);
        if (reflectAgent) this.ReflectForwards(agent);
    }

    /// <summary>
    /// Same as the two-argument constructor with reflection switched on.
    /// </summary>
    internal BTBehaveMonsterBrainC0T9(Behave.Runtime.IAgent agent) : this(agent, true) 
    {
    }

    /// <summary>
    /// Runs only Core.Init. Neither Init nor ReflectForwards runs, so forwards stay empty until
    /// they are set through the Set*Forward methods.
    /// </summary>
    internal BTBehaveMonsterBrainC0T9() 
    {
        Behave.Runtime.Core.Init();
    }

	#endregion
	#region Properties

    /// <summary>
    /// Context copied from the sender at the start of Tick, cast to int. Reset returns it to
    /// Unknown.
    /// </summary>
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
            return 1F;
        }
    } 

    /// <summary>
    /// ID of the action that TickAgent or ResetAgent is dispatching right now, or -1 between calls.
    /// Every return path of those two methods sets it back to -1.
    /// </summary>
    public override int ActiveID
    {
        get
        {
            return this.activeID;
        }
    } 

    /// <summary>
    /// Holds whichever of LastTickedAction or LastTickedDecorator was assigned most recently, as an
    /// int.
    /// </summary>
    public override int LastTicked
    {
        get
        {
            return this.lastTicked;
        }
    } 

    public override int LastTickedAction
    {
        get
        {
            return (int)this.lastTickedAction;
        }
        set
        {
            // Also mirrored into lastTicked, so LastTicked follows the latest assignment. Tick1
            // and Tick3 write 3 or 4 here on the sender after each action tick.
            this.lastTickedAction = (BLBehaveMonsterBrain.ActionType)value;
            this.lastTicked = (int)this.lastTickedAction;
        }
    } 

    public override int LastTickedDecorator
    {
        get
        {
            return (int)this.lastTickedDecorator;
        }
        set
        {
            // Mirrors into lastTicked the same way as the LastTickedAction setter does.
            this.lastTickedDecorator = (BLBehaveMonsterBrain.DecoratorType)value;
            this.lastTicked = (int)this.lastTickedDecorator;
        }
    } 

    public override float LastTickTime
    {
        get
        {
            // Value of Resources.Time read at the start of the latest Tick.
            return this.lastTickTime;
        }
    } 

    public override string Name
    {
        get
        {
            // Also returned by ToString.
            return "SkeletonWorld.AroundAndFollowAttack";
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

    /// <summary>
    /// Init flag passed to the latest TickAgent call, so an agent can tell whether the current tick
    /// is the action's first since a reset.
    /// </summary>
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
            return 53;
        }
    } 

    /// <summary>
    /// This tree carries no debug data or asset references, so this and the next three properties
    /// report false or null.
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
	#endregion

	#region Tree and Agent Ticking
    /// <summary>
    /// Entry point for one tick. It copies the sender's context so ActiveContext reports it, stamps
    /// the time, then runs the root node. When the root finishes with Success or Failure and this
    /// tree is its own sender, the last-ticked markers and context are cleared as well; when
    /// another tree is the sender, that step is skipped.
    /// </summary>
    public override Behave.Runtime.BehaveResult Tick(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        this.activeContext = (BLBehaveMonsterBrain.ContextType)sender.ActiveContext;
        this.lastTickTime = Behave.Runtime.Resources.Time;
        BehaveResult result = this.Tick0(agent,sender,data);
        if(result!=BehaveResult.Running&&sender==this)this.Reset(agent,sender,data);
        return result;
    }

    /// <summary>
    /// Clears the last-ticked markers and context, then resets the root. After a finished run,
    /// Tick0 has already reset the root and cleared rst0, so Reset0 returns at once; the call does
    /// real work only when the tree is stopped mid-run.
    /// </summary>
    public override void Reset(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        this.lastTickedAction = BLBehaveMonsterBrain.ActionType.Unknown;
        this.lastTickedDecorator = BLBehaveMonsterBrain.DecoratorType.Unknown;
        this.activeContext = BLBehaveMonsterBrain.ContextType.Unknown;
        this.Reset0(agent,sender,data);
    }

    /// <summary>
    /// Runs one tick of the given action on the agent. For IDs 3 and 4, when init is true an init
    /// forward runs first: the full-signature one if set, otherwise the short one. An init Failure
    /// ends the tick with Failure, and any other init result goes on to the tick. Tick forwards are
    /// tried in the order full, short, property, and the first one found returns its result
    /// unchanged. With no tick forward, or for any other ID, agent.Tick(sender, init) decides the
    /// result.
    /// </summary>
    public override BehaveResult TickAgent(Behave.Runtime.IAgent agent, int id, bool init, Behave.Runtime.Tree sender, string stringParameter, float floatParameter, object data)
    {
        this.activeID = id;
        this.m_Init = init;
        Behave.Runtime.BehaveResult result;
        switch(id)
        {
            case 3:
                // The else below pairs with the null test, not with init. The short init therefore
                // runs only when init is true and the full init is absent.
                if(init)if(this.AIFLookAround != null)
                {
                    if(this.AIFLookAround(sender,stringParameter,floatParameter,agent,data)==BehaveResult.Failure)
                    {
                        this.activeID=-1;
                        return BehaveResult.Failure;
                    }
                }
                else if(this.AIFSLookAround != null) 
                {
                    if(this.AIFSLookAround(sender)==BehaveResult.Failure)
                    {
                        this.activeID=-1;
                        return BehaveResult.Failure;
                    }
                }
                if(this.ATFLookAround!=null)
                {
                    result=this.ATFLookAround(sender,stringParameter,floatParameter,agent,data);
                    this.activeID=-1;
                    return result;
                }
                else if(this.ATFSLookAround!=null)
                {
                    result=this.ATFSLookAround(sender);
                    this.activeID=-1;
                    return result;
                }
                else if(this.ATFPLookAround!=null)
                {
                    result=this.ATFPLookAround();
                    this.activeID=-1;
                    return result;
                }
            // Reached when no tick forward is registered. The init forward, if any, has already
            // run, and the agent's own Tick comes next.
            break;
            case 4:
                if(init)if(this.AIFFollowAndAttackTarget != null)
                {
                    if(this.AIFFollowAndAttackTarget(sender,stringParameter,floatParameter,agent,data)==BehaveResult.Failure)
                    {
                        this.activeID=-1;
                        return BehaveResult.Failure;
                    }
                }
                else if(this.AIFSFollowAndAttackTarget != null) 
                {
                    if(this.AIFSFollowAndAttackTarget(sender)==BehaveResult.Failure)
                    {
                        this.activeID=-1;
                        return BehaveResult.Failure;
                    }
                }
                if(this.ATFFollowAndAttackTarget!=null)
                {
                    result=this.ATFFollowAndAttackTarget(sender,stringParameter,floatParameter,agent,data);
                    this.activeID=-1;
                    return result;
                }
                else if(this.ATFSFollowAndAttackTarget!=null)
                {
                    result=this.ATFSFollowAndAttackTarget(sender);
                    this.activeID=-1;
                    return result;
                }
                else if(this.ATFPFollowAndAttackTarget!=null)
                {
                    result=this.ATFPFollowAndAttackTarget();
                    this.activeID=-1;
                    return result;
                }
            break;
        }
        // activeID is still set during agent.Tick, so the agent can read ActiveID to see which
        // action is being ticked.
        result=agent.Tick(sender,init);
        this.activeID = -1;
        return result;
    }

    /// <summary>
    /// Resets the given action using the first registered reset forward in the order full, short,
    /// property; only one of them is called. With no forward, or for any other ID,
    /// agent.Reset(sender) runs instead.
    /// </summary>
    public override void ResetAgent(Behave.Runtime.IAgent agent, int id, Behave.Runtime.Tree sender, string stringParameter, float floatParameter, object data)
    {
        this.activeID = id;
        switch(id)
        {
            case 3:
                if(this.ARFLookAround!=null)
                {
                    this.ARFLookAround(sender,stringParameter,floatParameter,agent,data);
                    this.activeID=-1;
                    return;
                }
                else if(this.ARFSLookAround!=null)
                {
                    this.ARFSLookAround(sender);
                    this.activeID=-1;
                    return;
                }
                else if(this.ARFPLookAround!=null)
                {
                    // A property reset forward is a BehaveResult setter, so resetting writes
                    // Success into that property.
                    this.ARFPLookAround(Behave.Runtime.BehaveResult.Success);
                    this.activeID=-1;
                    return;
                }
            break;
            case 4:
                if(this.ARFFollowAndAttackTarget!=null)
                {
                    this.ARFFollowAndAttackTarget(sender,stringParameter,floatParameter,agent,data);
                    this.activeID=-1;
                    return;
                }
                else if(this.ARFSFollowAndAttackTarget!=null)
                {
                    this.ARFSFollowAndAttackTarget(sender);
                    this.activeID=-1;
                    return;
                }
                else if(this.ARFPFollowAndAttackTarget!=null)
                {
                    this.ARFPFollowAndAttackTarget(Behave.Runtime.BehaveResult.Success);
                    this.activeID=-1;
                    return;
                }
            break;
        }
        agent.Reset(sender);
        this.activeID=-1;
    }

    /// <summary>
    /// Registers the full-signature init forward for ID 3 or 4. A non-null delegate clears the
    /// short init for that ID, so both flavors are never set together. Passing null clears only
    /// this slot and leaves any short init in place.
    /// </summary>
    public override void SetInitForward(int id, Behave.Runtime.TickForward init)
    {   
        switch(id)
        {
            case 3:
                this.AIFLookAround=init;
                if(init!=null)this.AIFSLookAround=null;
                return;
            case 4:
                this.AIFFollowAndAttackTarget=init;
                if(init!=null)this.AIFSFollowAndAttackTarget=null;
                return;
        }
        // Any ID other than 3 or 4 ends here. The message reports how BLBehaveMonsterBrain
        // classifies the ID.
        Resources.LogError("Unable to register init forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
    } 

    /// <summary>
    /// Tick forwards come in three flavors. A non-null full delegate clears the short and property
    /// delegates for the same ID, leaving one flavor active.
    /// </summary>
    public override void SetTickForward(int id, Behave.Runtime.TickForward tick)
    {
        switch(id)
        {
            case 3:
                this.ATFLookAround=tick;
                if(tick!=null)this.ATFSLookAround=null;
                if(tick!=null)this.ATFPLookAround=null;
                return;
            case 4:
                this.ATFFollowAndAttackTarget=tick;
                if(tick!=null)this.ATFSFollowAndAttackTarget=null;
                if(tick!=null)this.ATFPFollowAndAttackTarget=null;
                return;
        }
        Resources.LogError("Unable to register tick forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
    } 

    /// <summary>
    /// Reset forwards follow the same one-flavor rule as tick forwards, across full, short and
    /// property forms.
    /// </summary>
    public override void SetResetForward(int id, Behave.Runtime.ResetForward reset)
    {
        switch(id)
        {
            case 3:
                this.ARFLookAround=reset;
                if(reset!=null)this.ARFSLookAround=null;
                if(reset!=null)this.ARFPLookAround=null;
                return;
            case 4:
                this.ARFFollowAndAttackTarget=reset;
                if(reset!=null)this.ARFSFollowAndAttackTarget=null;
                if(reset!=null)this.ARFPFollowAndAttackTarget=null;
                return;
        }
        Resources.LogError("Unable to register reset forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
    } 

    /// <summary>
    /// A short init forward takes only the sender. Setting one clears the full init for that ID.
    /// </summary>
    public override void SetInitForward(int id, Behave.Runtime.TickForwardShort init)
    {   
        switch(id)
        {
            case 3:
                this.AIFSLookAround=init;
                if(init!=null)this.AIFLookAround=null;
                return;
            case 4:
                this.AIFSFollowAndAttackTarget=init;
                if(init!=null)this.AIFFollowAndAttackTarget=null;
                return;
        }
        Resources.LogError("Unable to register init forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
    } 

    /// <summary>
    /// A short tick forward takes only the sender. A non-null one clears the full and property tick
    /// forwards for the ID.
    /// </summary>
    public override void SetTickForward(int id, Behave.Runtime.TickForwardShort tick)
    {
        switch(id)
        {
            case 3:
                this.ATFSLookAround=tick;
                if(tick!=null)this.ATFLookAround=null;
                if(tick!=null)this.ATFPLookAround=null;
                return;
            case 4:
                this.ATFSFollowAndAttackTarget=tick;
                if(tick!=null)this.ATFFollowAndAttackTarget=null;
                if(tick!=null)this.ATFPFollowAndAttackTarget=null;
                return;
        }
        Resources.LogError("Unable to register tick forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
    } 

    /// <summary>
    /// A short reset forward takes only the sender. A non-null one clears the full and property
    /// reset forwards for the ID.
    /// </summary>
    public override void SetResetForward(int id, Behave.Runtime.ResetForwardShort reset)
    {
        switch(id)
        {
            case 3:
                this.ARFSLookAround=reset;
                if(reset!=null)this.ARFLookAround=null;
                if(reset!=null)this.ARFPLookAround=null;
                return;
            case 4:
                this.ARFSFollowAndAttackTarget=reset;
                if(reset!=null)this.ARFFollowAndAttackTarget=null;
                if(reset!=null)this.ARFPFollowAndAttackTarget=null;
                return;
        }
        Resources.LogError("Unable to register reset forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
    } 

    /// <summary>
    /// A property tick forward is a parameterless getter returning BehaveResult. A non-null one
    /// clears the full and short tick forwards.
    /// </summary>
    public override void SetTickForward(int id, Behave.Runtime.TickForwardProperty tick)
    {
        switch(id)
        {
            case 3:
                this.ATFPLookAround=tick;
                if(tick!=null)this.ATFLookAround=null;
                if(tick!=null)this.ATFSLookAround=null;
                return;
            case 4:
                this.ATFPFollowAndAttackTarget=tick;
                if(tick!=null)this.ATFFollowAndAttackTarget=null;
                if(tick!=null)this.ATFSFollowAndAttackTarget=null;
                return;
        }
        Resources.LogError("Unable to register tick forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
    } 

    /// <summary>
    /// A property reset forward receives a BehaveResult. A non-null one clears the full and short
    /// reset forwards.
    /// </summary>
    public override void SetResetForward(int id, Behave.Runtime.ResetForwardProperty reset)
    {   
        switch(id)
        {
            case 3:
                this.ARFPLookAround=reset;
                if(reset!=null)this.ARFLookAround=null;
                if(reset!=null)this.ARFSLookAround=null;
                return;
            case 4:
                this.ARFPFollowAndAttackTarget=reset;
                if(reset!=null)this.ARFFollowAndAttackTarget=null;
                if(reset!=null)this.ARFSFollowAndAttackTarget=null;
                return;
        }
        Resources.LogError("Unable to register reset forward for ID " + id + " - IsAction: " + BLBehaveMonsterBrain.IsAction(id) + ", IsDecorator: " + BLBehaveMonsterBrain.IsDecorator(id) + ".");
    } 

    /// <summary>
    /// Binds forwards from the target's public instance members by name, one action at a time. For
    /// each action it first looks for Init, Tick and Reset methods taking (Tree, string, float,
    /// IAgent, object), then for versions taking only Tree. For tick and reset only, a public
    /// BehaveResult property can stand in through its getter and setter. A null target does
    /// nothing, and an action with nothing found keeps the forwards it already had.
    /// </summary>
    public override void ReflectForwards(object target)
    {
        if(target!=null)
        {
            System.Type type = target.GetType();
            System.Reflection.MethodInfo mTick, mInit, mReset;
            System.Reflection.PropertyInfo pAction;
            bool isTickShort=false, isInitShort=false, isResetShort=false, isTickGetter=false, isResetSetter=false;
            mInit= type.GetMethod("InitLookAroundAction",  BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod, null, new System.Type[]{ typeof(Behave.Runtime.Tree), typeof(string), typeof(float), typeof(Behave.Runtime.IAgent), typeof(object) }, null);
            // A method with the right parameters but another return type is dropped here, which
            // lets the short lookup or the property below take over.
            if(mInit!=null && mInit.ReturnType!= typeof(Behave.Runtime.BehaveResult))mInit=null;
            mTick=type.GetMethod("TickLookAroundAction",  BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod, null, new System.Type[]{ typeof(Behave.Runtime.Tree), typeof(string), typeof(float), typeof(Behave.Runtime.IAgent), typeof(object) }, null);
            if(mTick!=null && mTick.ReturnType!= typeof(Behave.Runtime.BehaveResult))mTick=null;
            mReset=type.GetMethod("ResetLookAroundAction", BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod, null, new System.Type[]{ typeof(Behave.Runtime.Tree), typeof(string), typeof(float), typeof(Behave.Runtime.IAgent), typeof(object) }, null);
            if(mReset!=null && mReset.ReturnType!= typeof(void))mReset=null;
            if(mInit==null)
            {
                mInit = type.GetMethod("InitLookAroundAction",  BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod, null, new System.Type[]{ typeof(Behave.Runtime.Tree) }, null);
                if(mInit!=null && mInit.ReturnType!= typeof(Behave.Runtime.BehaveResult))mInit=null;
                // Records which delegate type to build later. It is true only when the short
                // lookup actually found a method.
                isInitShort=mInit!=null;
            }
            if(mTick==null)
            {
                mTick= type.GetMethod("TickLookAroundAction", BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod, null, new System.Type[]{ typeof(Behave.Runtime.Tree)  }, null);
                if(mTick!=null && mTick.ReturnType!= typeof(Behave.Runtime.BehaveResult))mTick=null;
                isTickShort=mTick!=null;
            }
            if(mReset==null)
            {
                mReset= type.GetMethod("ResetLookAroundAction", BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod, null, new System.Type[]{ typeof(Behave.Runtime.Tree)  }, null);
                if(mReset!=null&&mReset.ReturnType!=typeof(void))mReset=null;
                isResetShort=mReset!=null;
            }
            // Matches the property by name, by type BehaveResult and by having no index
            // parameters.
            pAction = type.GetProperty("LookAroundAction", BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod, null,  typeof(Behave.Runtime.BehaveResult), new System.Type[]{}, null);
            if(pAction != null)
            {
                // The getter fills in only for a missing tick method and the setter only for a
                // missing reset method, so a method found by either lookup always wins.
                if(mTick == null) {mTick= pAction.GetGetMethod();isTickGetter=true;}
                // GetSetMethod returns null for a read-only property. mReset then stays null and
                // no reset forward is bound, even though isResetSetter is set.
                if(mReset == null) {mReset= pAction.GetSetMethod();isResetSetter=true;}
            }
            if(mInit != null)
            {
                // Each delegate is bound to target and passed through the matching Set*Forward, so
                // the one-flavor rule clears any older binding of another flavor for this ID.
                if(isInitShort)SetInitForward(3, (Behave.Runtime.TickForwardShort)Delegate.CreateDelegate(typeof(Behave.Runtime.TickForwardShort), target,mInit) );
                else SetInitForward(3, (Behave.Runtime.TickForward)Delegate.CreateDelegate(typeof(Behave.Runtime.TickForward), target,mInit) );
            }
            if(mTick != null)
            {
                // The flags are checked in the order getter, short, full, matching how mTick was
                // found above.
                if(isTickGetter)SetTickForward(3, (Behave.Runtime.TickForwardProperty)Delegate.CreateDelegate(typeof(Behave.Runtime.TickForwardProperty), target,mTick) );
                else if(isTickShort)SetTickForward(3, (Behave.Runtime.TickForwardShort)Delegate.CreateDelegate(typeof(Behave.Runtime.TickForwardShort), target,mTick) );
                else SetTickForward(3, (Behave.Runtime.TickForward)Delegate.CreateDelegate(typeof(Behave.Runtime.TickForward), target,mTick) );                
            }
            if(mReset != null)
            {
                if(isResetSetter)SetResetForward(3, (Behave.Runtime.ResetForwardProperty)Delegate.CreateDelegate(typeof(Behave.Runtime.ResetForwardProperty), target,mReset) );
                else if(isResetShort)SetResetForward(3, (Behave.Runtime.ResetForwardShort)Delegate.CreateDelegate(typeof(Behave.Runtime.ResetForwardShort), target,mReset) );
                else SetResetForward(3, (Behave.Runtime.ResetForward)Delegate.CreateDelegate(typeof(Behave.Runtime.ResetForward), target,mReset) );                
            }
            // The flags are cleared before the second action so the first action's choices do not
            // carry over; the method variables are all reassigned below.
            isTickShort=false;
            isInitShort=false;
            isResetShort=false;
            isTickGetter=false;
            isResetSetter=false;
            // Same lookup sequence for the follow-and-attack action, registered under ID 4.
            mInit= type.GetMethod("InitFollowAndAttackTargetAction",  BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod, null, new System.Type[]{ typeof(Behave.Runtime.Tree), typeof(string), typeof(float), typeof(Behave.Runtime.IAgent), typeof(object) }, null);
            if(mInit!=null && mInit.ReturnType!= typeof(Behave.Runtime.BehaveResult))mInit=null;
            mTick=type.GetMethod("TickFollowAndAttackTargetAction",  BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod, null, new System.Type[]{ typeof(Behave.Runtime.Tree), typeof(string), typeof(float), typeof(Behave.Runtime.IAgent), typeof(object) }, null);
            if(mTick!=null && mTick.ReturnType!= typeof(Behave.Runtime.BehaveResult))mTick=null;
            mReset=type.GetMethod("ResetFollowAndAttackTargetAction", BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod, null, new System.Type[]{ typeof(Behave.Runtime.Tree), typeof(string), typeof(float), typeof(Behave.Runtime.IAgent), typeof(object) }, null);
            if(mReset!=null && mReset.ReturnType!= typeof(void))mReset=null;
            if(mInit==null)
            {
                mInit = type.GetMethod("InitFollowAndAttackTargetAction",  BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod, null, new System.Type[]{ typeof(Behave.Runtime.Tree) }, null);
                if(mInit!=null && mInit.ReturnType!= typeof(Behave.Runtime.BehaveResult))mInit=null;
                isInitShort=mInit!=null;
            }
            if(mTick==null)
            {
                mTick= type.GetMethod("TickFollowAndAttackTargetAction", BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod, null, new System.Type[]{ typeof(Behave.Runtime.Tree)  }, null);
                if(mTick!=null && mTick.ReturnType!= typeof(Behave.Runtime.BehaveResult))mTick=null;
                isTickShort=mTick!=null;
            }
            if(mReset==null)
            {
                mReset= type.GetMethod("ResetFollowAndAttackTargetAction", BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod, null, new System.Type[]{ typeof(Behave.Runtime.Tree)  }, null);
                if(mReset!=null&&mReset.ReturnType!=typeof(void))mReset=null;
                isResetShort=mReset!=null;
            }
            pAction = type.GetProperty("FollowAndAttackTargetAction", BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod, null,  typeof(Behave.Runtime.BehaveResult), new System.Type[]{}, null);
            if(pAction != null)
            {
                if(mTick == null) {mTick= pAction.GetGetMethod();isTickGetter=true;}
                if(mReset == null) {mReset= pAction.GetSetMethod();isResetSetter=true;}
            }
            if(mInit != null)
            {
                if(isInitShort)SetInitForward(4, (Behave.Runtime.TickForwardShort)Delegate.CreateDelegate(typeof(Behave.Runtime.TickForwardShort), target,mInit) );
                else SetInitForward(4, (Behave.Runtime.TickForward)Delegate.CreateDelegate(typeof(Behave.Runtime.TickForward), target,mInit) );
            }
            if(mTick != null)
            {
                if(isTickGetter)SetTickForward(4, (Behave.Runtime.TickForwardProperty)Delegate.CreateDelegate(typeof(Behave.Runtime.TickForwardProperty), target,mTick) );
                else if(isTickShort)SetTickForward(4, (Behave.Runtime.TickForwardShort)Delegate.CreateDelegate(typeof(Behave.Runtime.TickForwardShort), target,mTick) );
                else SetTickForward(4, (Behave.Runtime.TickForward)Delegate.CreateDelegate(typeof(Behave.Runtime.TickForward), target,mTick) );                
            }
            if(mReset != null)
            {
                if(isResetSetter)SetResetForward(4, (Behave.Runtime.ResetForwardProperty)Delegate.CreateDelegate(typeof(Behave.Runtime.ResetForwardProperty), target,mReset) );
                else if(isResetShort)SetResetForward(4, (Behave.Runtime.ResetForwardShort)Delegate.CreateDelegate(typeof(Behave.Runtime.ResetForwardShort), target,mReset) );
                else SetResetForward(4, (Behave.Runtime.ResetForward)Delegate.CreateDelegate(typeof(Behave.Runtime.ResetForward), target,mReset) );                
            }
        }
    }

    /// <summary>
    /// Drops every forward for both actions, so TickAgent and ResetAgent fall back to the agent's
    /// own Tick and Reset until forwards are set again.
    /// </summary>
    public override void ResetForwards()
    {
        this.AIFLookAround=null;
        this.AIFSLookAround=null;
        this.ATFLookAround=null;
        this.ATFSLookAround=null;
        this.ATFPLookAround=null;
        this.ARFLookAround=null;
        this.ARFSLookAround=null;
        this.ARFPLookAround=null;
        this.AIFFollowAndAttackTarget=null;
        this.AIFSFollowAndAttackTarget=null;
        this.ATFFollowAndAttackTarget=null;
        this.ATFSFollowAndAttackTarget=null;
        this.ATFPFollowAndAttackTarget=null;
        this.ARFFollowAndAttackTarget=null;
        this.ARFSFollowAndAttackTarget=null;
        this.ARFPFollowAndAttackTarget=null;
    }
	#endregion

	#region Node Data 
    /// <summary>
    /// Only ever -1 in this tree; it is reported through ActiveComponent.
    /// </summary>
    private int activeComponent = -1;
    /// <summary>
    /// Init flag of the latest TickAgent call, exposed as TickInit.
    /// </summary>
    private bool m_Init;

    private int activeID = -1;
    private float lastTickTime;
    private int lastTicked;
    private BLBehaveMonsterBrain.ActionType lastTickedAction = BLBehaveMonsterBrain.ActionType.Unknown;
    private BLBehaveMonsterBrain.DecoratorType lastTickedDecorator = BLBehaveMonsterBrain.DecoratorType.Unknown;
    private BLBehaveMonsterBrain.ContextType activeContext;
	#endregion
	#region Tree Structure

    /// <summary>
    /// comp0_0 and comp0_1 record which of the root's two children has already succeeded in the
    /// current run, so Tick0 stops ticking a finished child.
    /// </summary>
    private bool comp0_0;
    private bool comp0_1;
    /// <summary>
    /// Each rst flag is set when its node ticks and cleared by its reset. A reset of a node that
    /// has not ticked since its last reset is skipped, so the agent's reset is not called twice.
    /// </summary>
    private bool rst0;
    /// <summary>
    /// init1 and init3 are true when the next tick of actions 3 and 4 is their first since a reset.
    /// They start true so the very first tick runs the init forward.
    /// </summary>
    private bool init1=true;
    private bool rst1;
    private bool rst2;
    private bool init3=true;
    private bool rst3;

	#endregion

	#region Tree Forward Functions

    /// <summary>
    /// Forward slots for each action: the AIF fields hold init forwards, the ATF fields tick
    /// forwards and the ARF fields reset forwards, each in full, short (S) and property (P) form.
    /// The Set*Forward methods keep at most one of each group non-null.
    /// </summary>
    private Behave.Runtime.TickForward AIFLookAround;
    private Behave.Runtime.TickForwardShort AIFSLookAround;
    private Behave.Runtime.TickForward ATFLookAround;
    private Behave.Runtime.TickForwardShort ATFSLookAround;
    private Behave.Runtime.TickForwardProperty ATFPLookAround;
    private Behave.Runtime.ResetForward ARFLookAround;
    private Behave.Runtime.ResetForwardShort ARFSLookAround;
    private Behave.Runtime.ResetForwardProperty ARFPLookAround;
    private Behave.Runtime.TickForward AIFFollowAndAttackTarget;
    private Behave.Runtime.TickForwardShort AIFSFollowAndAttackTarget;
    private Behave.Runtime.TickForward ATFFollowAndAttackTarget;
    private Behave.Runtime.TickForwardShort ATFSFollowAndAttackTarget;
    private Behave.Runtime.TickForwardProperty ATFPFollowAndAttackTarget;
    private Behave.Runtime.ResetForward ARFFollowAndAttackTarget;
    private Behave.Runtime.ResetForwardShort ARFSFollowAndAttackTarget;
    private Behave.Runtime.ResetForwardProperty ARFPFollowAndAttackTarget;
	#endregion

    #region Tick0
    /// <summary>
    /// Root node. It ticks, in the same tick, each child that has not yet succeeded in this run. A
    /// Failure from either child makes the root fail, but only after the other child has also been
    /// ticked. Example: on tick 1, child 1 returns Running and child 2 returns Success, so comp0_1
    /// is set and Running is returned. On tick 2, child 2 is skipped, child 1 succeeds, both flags
    /// are set, and the root resets and returns Success.
    /// </summary>
    private Behave.Runtime.BehaveResult Tick0(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
       {
            // Marks the root as ticked, so a later Reset0 actually clears it.
            this.rst0=true;
            bool failure = false;
            if(!this.comp0_0){
                    Behave.Runtime.BehaveResult result = this.Tick1(agent,sender,data);
                    if(result==Behave.Runtime.BehaveResult.Success)
                    {
                        this.comp0_0 = true;
                    }
                    else if(result==Behave.Runtime.BehaveResult.Failure)
                    {
                        failure = true;
                    }
                }
            if(!this.comp0_1){
                    Behave.Runtime.BehaveResult result = this.Tick2(agent,sender,data);
                    if(result==Behave.Runtime.BehaveResult.Success)
                    {
                        this.comp0_1 = true;
                    }
                    else if(result==Behave.Runtime.BehaveResult.Failure)
                    {
                        failure = true;
                    }
                }
            // Resetting here also stops a child that is still Running, through Reset1 or Reset2,
            // before Failure is returned.
            if(failure) {
                    this.Reset0(agent,sender,data);
                    return Behave.Runtime.BehaveResult.Failure;
                }
            if(comp0_0 && comp0_1)
            {
                this.Reset0(agent,sender,data);
                return Behave.Runtime.BehaveResult.Success;
            }
            return Behave.Runtime.BehaveResult.Running;
        }
        }
    #endregion

    #region Reset0
    /// <summary>
    /// Clears both completion flags and resets both children. Each child's own rst flag decides
    /// whether its agent reset actually runs.
    /// </summary>
    private void Reset0(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
       {
            if(!this.rst0)
            {
               return;
            }
            this.comp0_0 = false;
            this.comp0_1 = false;
            this.Reset1(agent,sender,data);
            this.Reset2(agent,sender,data);
           this.rst0=false;
        }
        }
    #endregion

    #region Tick1
    /// <summary>
    /// Leaf for action 3. The tick goes through sender.TickAgent, so when another tree is the
    /// sender its forwards are used, and LastTickedAction is written on the sender too.
    /// </summary>
    private Behave.Runtime.BehaveResult Tick1(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        this.rst1=true;
        Behave.Runtime.BehaveResult result = sender.TickAgent(agent, 3, this.init1, sender, string.Empty, 0F, data);
        sender.LastTickedAction = 3;
        // After Running, the next tick passes init as false. After Success or Failure, Reset1 sets
        // it back to true anyway.
        this.init1 = result != Behave.Runtime.BehaveResult.Running;
        if(result==Behave.Runtime.BehaveResult.Success)
        {
            // Resetting on completion calls the agent's reset for ID 3 right after the last tick,
            // before the parent sees the result.
            this.Reset1(agent,sender,data);
            return Behave.Runtime.BehaveResult.Success;
        }        
        else if(result==Behave.Runtime.BehaveResult.Failure)
        {
            this.Reset1(agent,sender,data);
            return Behave.Runtime.BehaveResult.Failure;
        }        
        return Behave.Runtime.BehaveResult.Running;
    }
    #endregion

    #region Reset1
    /// <summary>
    /// Skipped unless action 3 ticked since the last reset. Otherwise it re-arms the init call and
    /// asks the sender to reset the agent's action 3.
    /// </summary>
    private void Reset1(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        if(!this.rst1)
        {
           return;
        }
        this.init1 = true;
        sender.ResetAgent(agent, 3, sender, string.Empty, 0F, data);
        this.rst1=false;
    }
    #endregion
    #region Tick2
    /// <summary>
    /// Pass-through node around action 4. It returns the child's result unchanged and resets itself
    /// on Success or Failure.
    /// </summary>
    private Behave.Runtime.BehaveResult Tick2(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        this.rst2=true;
        switch(this.Tick3(agent,sender,data))
        {
            case Behave.Runtime.BehaveResult.Success:
                this.Reset2(agent,sender,data);
                return Behave.Runtime.BehaveResult.Success;
            case Behave.Runtime.BehaveResult.Failure:
                this.Reset2(agent,sender,data);
                return Behave.Runtime.BehaveResult.Failure;
        }
        return Behave.Runtime.BehaveResult.Running;
    }
    #endregion

    #region Reset2
    /// <summary>
    /// Resets action 4 through Reset3, and only if this wrapper ticked since its last reset.
    /// </summary>
    private void Reset2(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        if(!this.rst2)
        {
           return;
        }
        this.Reset3(agent,sender,data);
        this.rst2=false;
    }
    #endregion

    #region Tick3
    /// <summary>
    /// Leaf for action 4, following the same pattern as Tick1 with ID 4 and init3.
    /// </summary>
    private Behave.Runtime.BehaveResult Tick3(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        this.rst3=true;
        Behave.Runtime.BehaveResult result = sender.TickAgent(agent, 4, this.init3, sender, string.Empty, 0F, data);
        sender.LastTickedAction = 4;
        this.init3 = result != Behave.Runtime.BehaveResult.Running;
        if(result==Behave.Runtime.BehaveResult.Success)
        {
            this.Reset3(agent,sender,data);
            return Behave.Runtime.BehaveResult.Success;
        }        
        else if(result==Behave.Runtime.BehaveResult.Failure)
        {
            this.Reset3(agent,sender,data);
            return Behave.Runtime.BehaveResult.Failure;
        }        
        return Behave.Runtime.BehaveResult.Running;
    }
    #endregion

    #region Reset3
    /// <summary>
    /// Same as Reset1, for action 4.
    /// </summary>
    private void Reset3(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        if(!this.rst3)
        {
           return;
        }
        this.init3 = true;
        sender.ResetAgent(agent, 4, sender, string.Empty, 0F, data);
        this.rst3=false;
    }
    #endregion

}
