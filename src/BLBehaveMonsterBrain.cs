/*
 * Maps monster behaviour-tree kinds to concrete tree classes and back, and classifies node ids as
 * actions or decorators. InstantiateTree builds a tree for a TreeType and a given agent, and Type
 * recovers a TreeType from an existing tree. Action and decorator ids share one numbering: actions
 * take 1 to 12 and decorators take 13 to 15, so the two ranges never overlap and IsAction and
 * IsDecorator can sort an id by range alone.
 */
using Behave.Runtime;

public class BLBehaveMonsterBrain
{
	/// <summary>
	/// Values run 1 to 12 with no gaps, and IsAction relies on this range, so adding a value means
	/// widening that check.
	/// </summary>
	public enum ActionType
	{
		CheckAttackPlayer = 1,
		MoveToTarget = 2,
		LookAround = 3,
		FollowAndAttackTarget = 4,
		MoveToDestination = 5,
		AttackTarget = 6,
		CheckUseHealthSkill = 7,
		SelectAndAttackTarget = 8,
		CheckHPAndAttack = 9,
		CheckSteps = 10,
		CheckHPAndLookAround = 11,
		Unknown = 12
	}


	public enum ContextType
	{
		Unknown = 0
	}


	/// <summary>
	/// Numbering continues from ActionType at 13, and IsDecorator relies on this range.
	/// </summary>
	public enum DecoratorType
	{
		GetAPathTarget = 13 /* GetAPathTarget */,
		SelectATarget = 14 /* SelectATarget */,
		Unknown = 15
	}


	public enum PriorityType
	{
		Unknown = 0
	}


	public enum TreeType
	{
		SkeletonWorld_HitAndRun = 0 /* SkeletonWorld_HitAndRun */,
		SkeletonWorld_FollowAttack = 1 /* SkeletonWorld_FollowAttack */,
		SkeletonWorld_FollowAttackNormal = 2 /* SkeletonWorld_FollowAttackNormal */,
		SkeletonWorld_HealthAndRun = 3 /* SkeletonWorld_HealthAndRun */,
		SkeletonWorld_AroundAndAttack = 4 /* SkeletonWorld_AroundAndAttack */,
		SkeletonWorld_CallForHelpAndAttack = 5 /* SkeletonWorld_CallForHelpAndAttack */,
		SkeletonWorld_BossAroundAndAttack = 6 /* SkeletonWorld_BossAroundAndAttack */,
		SkeletonWorld_HPAndFollowAttack = 7 /* SkeletonWorld_HPAndFollowAttack */,
		SkeletonWorld_HelpSkillAndFollowAttack = 8 /* SkeletonWorld_HelpSkillAndFollowAttack */,
		SkeletonWorld_AroundAndFollowAttack = 9 /* SkeletonWorld_AroundAndFollowAttack */,
		SkeletonWorld_ExplosAndFollowAttack = 10 /* SkeletonWorld_ExplosAndFollowAttack */,
		Unknown = 11
	}


	/// <summary>
	/// Each named TreeType builds its own class around the passed agent. Unknown, or any integer
	/// cast that matches no case, falls to default and returns null, so callers must check the
	/// result.
	/// </summary>
	public static Tree InstantiateTree(TreeType treeType, IAgent agent)
	{
		Tree result;

		switch (treeType)
		{

			case TreeType.SkeletonWorld_HitAndRun:
			{
				result = new BTBehaveMonsterBrainC0T0(agent);
				break;
			}

			case TreeType.SkeletonWorld_FollowAttack:
			{
				result = new BTBehaveMonsterBrainC0T1(agent);
				break;
			}

			case TreeType.SkeletonWorld_FollowAttackNormal:
			{
				result = new BTBehaveMonsterBrainC0T2(agent);
				break;
			}

			case TreeType.SkeletonWorld_HealthAndRun:
			{
				result = new BTBehaveMonsterBrainC0T3(agent);
				break;
			}

			case TreeType.SkeletonWorld_AroundAndAttack:
			{
				result = new BTBehaveMonsterBrainC0T4(agent);
				break;
			}

			case TreeType.SkeletonWorld_CallForHelpAndAttack:
			{
				result = new BTBehaveMonsterBrainC0T5(agent);
				break;
			}

			case TreeType.SkeletonWorld_BossAroundAndAttack:
			{
				result = new BTBehaveMonsterBrainC0T6(agent);
				break;
			}

			case TreeType.SkeletonWorld_HPAndFollowAttack:
			{
				result = new BTBehaveMonsterBrainC0T7(agent);
				break;
			}

			case TreeType.SkeletonWorld_HelpSkillAndFollowAttack:
			{
				result = new BTBehaveMonsterBrainC0T8(agent);
				break;
			}

			case TreeType.SkeletonWorld_AroundAndFollowAttack:
			{
				result = new BTBehaveMonsterBrainC0T9(agent);
				break;
			}

			case TreeType.SkeletonWorld_ExplosAndFollowAttack:
			{
				result = new BTBehaveMonsterBrainC0T10(agent);
				break;
			}

			default:
			{
				result = null;
				break;
			}

		}

		return result;
	}

	/// <summary>
	/// Tests the same classes in enum order, and the first match wins. A null tree fails every `is`
	/// test and gives TreeType.Unknown rather than throwing.
	/// </summary>
	public static TreeType Type(Tree tree)
	{
		TreeType type;

		if (tree is BTBehaveMonsterBrainC0T0)
		{
			type = TreeType.SkeletonWorld_HitAndRun;
		}
		else if (tree is BTBehaveMonsterBrainC0T1)
		{
			type = TreeType.SkeletonWorld_FollowAttack;
		}
		else if (tree is BTBehaveMonsterBrainC0T2)
		{
			type = TreeType.SkeletonWorld_FollowAttackNormal;
		}
		else if (tree is BTBehaveMonsterBrainC0T3)
		{
			type = TreeType.SkeletonWorld_HealthAndRun;
		}
		else if (tree is BTBehaveMonsterBrainC0T4)
		{
			type = TreeType.SkeletonWorld_AroundAndAttack;
		}
		else if (tree is BTBehaveMonsterBrainC0T5)
		{
			type = TreeType.SkeletonWorld_CallForHelpAndAttack;
		}
		else if (tree is BTBehaveMonsterBrainC0T6)
		{
			type = TreeType.SkeletonWorld_BossAroundAndAttack;
		}
		else if (tree is BTBehaveMonsterBrainC0T7)
		{
			type = TreeType.SkeletonWorld_HPAndFollowAttack;
		}
		else if (tree is BTBehaveMonsterBrainC0T8)
		{
			type = TreeType.SkeletonWorld_HelpSkillAndFollowAttack;
		}
		else if (tree is BTBehaveMonsterBrainC0T9)
		{
			type = TreeType.SkeletonWorld_AroundAndFollowAttack;
		}
		else if (tree is BTBehaveMonsterBrainC0T10)
		{
			type = TreeType.SkeletonWorld_ExplosAndFollowAttack;
		}
		else
		{
			type = TreeType.Unknown;
		}

		return type;
	}

	/// <summary>
	/// The range includes ActionType.Unknown (12). For example, id 12 gives true, while 0 or 13
	/// gives false.
	/// </summary>
	public static bool IsAction(int id)
	{
		return id >= 1 && id <= 12;
	}

	/// <summary>
	/// The range includes DecoratorType.Unknown (15). For example, id 13 gives true, and any action
	/// id from 1 to 12 gives false.
	/// </summary>
	public static bool IsDecorator(int id)
	{
		return id >= 13 && id <= 15;
	}
}
