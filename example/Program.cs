/*
 * Reads a tree type, an optional tick count and scripted Name=Result answers from the command
 * line, builds that tree with a Monster as agent through BLBehaveMonsterBrain.InstantiateTree,
 * then ticks it and prints every root result. Where no forward is bound, the tree's TickAgent and
 * ResetAgent call the Monster, so its Answers decide what each action or decorator returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Behave.Runtime;

// Plays the game's part: builds a monster's brain and ticks it.
// dotnet run --project example -- <TreeType> [ticks] [Name=Result[,Result...]]...
class Program
{
    static int Main(string[] args)
    {
        BLBehaveMonsterBrain.TreeType type;
        Tree tree = null;
        var monster = new Monster();
        int ticks = 5;

        // A failed parse leaves tree null, so the one check below covers both an unreadable name
        // and a null from InstantiateTree.
        if (args.Length > 0 && Enum.TryParse(args[0], out type)) tree = BLBehaveMonsterBrain.InstantiateTree(type, monster);
        if (tree == null)
        {
            var types = Enum.GetNames<BLBehaveMonsterBrain.TreeType>().Where(name => name != "Unknown");
            Console.Error.WriteLine("Unknown tree type '" + (args.Length > 0 ? args[0] : "") + "'; one of: " + string.Join(", ", types));
            return 1;
        }

        foreach (var arg in args.Skip(1))
        {
            var parts = arg.Split('=');
            // A bare number sets the tick count, and the last one given wins; 'Foo=' or text with
            // two '=' signs yields no results and is refused below.
            if (parts.Length == 1 && int.TryParse(arg, out var count)) { ticks = count; continue; }
            var results = new List<BehaveResult>();
            foreach (var text in parts.Length == 2 ? parts[1].Split(',') : new string[0])
            {
                // IsDefined refuses numeric text that names no member; one bad entry empties the
                // list so the whole argument fails.
                if (!Enum.TryParse(text, out BehaveResult result) || !Enum.IsDefined(result)) { results.Clear(); break; }
                results.Add(result);
            }
            if (results.Count == 0)
            {
                Console.Error.WriteLine("Cannot read '" + arg + "': give Name=Result[,Result...] with Running, Success or Failure");
                return 1;
            }
            monster.Answers[parts[0]] = new Queue<BehaveResult>(results);
        }

        for (int tick = 1; tick <= ticks; tick++)
        {
            Console.WriteLine("tick " + tick);
            // Passing the tree as its own sender makes it reset itself after Success or Failure,
            // so the next tick restarts it.
            Console.WriteLine("  " + tree.Name + ": " + tree.Tick(monster, tree, null));
        }
        return 0;
    }
}

// The monster answers each action or decorator with the results given for its name, one each time
// it is asked, the last one repeating, and Success for a name that was not given.
class Monster : IAgent
{
    public readonly Dictionary<string, Queue<BehaveResult>> Answers = new Dictionary<string, Queue<BehaveResult>>();

    static string NameOf(int id)
    {
        return BLBehaveMonsterBrain.IsAction(id) ? ((BLBehaveMonsterBrain.ActionType)id).ToString() : ((BLBehaveMonsterBrain.DecoratorType)id).ToString();
    }

    public BehaveResult Tick(Tree sender, bool init)
    {
        var name = NameOf(sender.ActiveID);
        var result = BehaveResult.Success;
        if (Answers.TryGetValue(name, out var answers)) result = answers.Count > 1 ? answers.Dequeue() : answers.Peek();
        Console.WriteLine("  " + name + (init ? " (init)" : "") + " -> " + result);
        return result;
    }

    public void Reset(Tree sender)
    {
        Console.WriteLine("  reset " + NameOf(sender.ActiveID));
    }
}
