using System;
using System.Collections.Generic;
using System.Linq;
using Behave.Runtime;

// A test agent with no handlers of its own: every node reaches its Tick and Reset. It answers each
// node with the results scripted for its name ("Name=Running,Success"), the last one repeating, and
// Success for a name not scripted. Log holds "Name(init)=Result" for a tick and "~Name" for a reset.
class Monster : IAgent
{
    public readonly List<string> Log = new List<string>();
    readonly Dictionary<string, Queue<BehaveResult>> script = new Dictionary<string, Queue<BehaveResult>>();

    public Monster(params string[] answers)
    {
        foreach (var answer in answers)
        {
            var parts = answer.Split('=');
            script[parts[0]] = new Queue<BehaveResult>(parts[1].Split(',').Select(Enum.Parse<BehaveResult>));
        }
    }

    public static string NameOf(int id)
    {
        return BLBehaveMonsterBrain.IsAction(id) ? ((BLBehaveMonsterBrain.ActionType)id).ToString() : ((BLBehaveMonsterBrain.DecoratorType)id).ToString();
    }

    public BehaveResult Tick(Tree sender, bool init)
    {
        var name = NameOf(sender.ActiveID);
        var result = BehaveResult.Success;
        if (script.TryGetValue(name, out var answers)) result = answers.Count > 1 ? answers.Dequeue() : answers.Peek();
        Log.Add(name + (init ? "(init)" : "") + "=" + result);
        return result;
    }

    public void Reset(Tree sender)
    {
        Log.Add("~" + NameOf(sender.ActiveID));
    }

    // Ticks a new brain of the type as the game does; one line a tick: what the monster was asked, then the tree's result.
    public static string[] Run(BLBehaveMonsterBrain.TreeType type, int ticks, params string[] answers)
    {
        var monster = new Monster(answers);
        var tree = BLBehaveMonsterBrain.InstantiateTree(type, monster);
        var lines = new List<string>();
        for (int i = 0; i < ticks; i++)
        {
            monster.Log.Clear();
            var result = tree.Tick(monster, tree, null);
            lines.Add(string.Join(" ", monster.Log) + " -> " + result);
        }
        return lines.ToArray();
    }
}
