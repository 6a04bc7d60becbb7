// Stand-in for the Behave.Runtime library, which is not to be had here. It holds only the members
// that the monster brains use: the result type, the handler delegates, the agent interface, the
// runtime clock, error logging and the abstract tree that the generated trees derive from.
using System;
using System.Diagnostics;

namespace Behave.Runtime
{
    public enum BehaveResult
    {
        Running,
        Success,
        Failure
    }

    public delegate BehaveResult TickForward(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public delegate BehaveResult TickForwardShort(Tree sender);
    public delegate BehaveResult TickForwardProperty();
    public delegate void ResetForward(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public delegate void ResetForwardShort(Tree sender);
    public delegate void ResetForwardProperty(BehaveResult value);

    public interface IAgent
    {
        BehaveResult Tick(Tree sender, bool init);
        void Reset(Tree sender);
    }

    public static class Core
    {
        internal static readonly Stopwatch Clock = new Stopwatch();

        /// <summary>
        /// Starts the runtime's clock on the first call; later calls leave it running.
        /// </summary>
        public static void Init()
        {
            if (!Clock.IsRunning) Clock.Start();
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Seconds since Core.Init first ran, or 0 before that.
        /// </summary>
        public static float Time { get { return (float)Core.Clock.Elapsed.TotalSeconds; } }

        public static void LogError(string message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public abstract class Tree
    {
        private IAgent agent;

        protected void Init(IAgent agent)
        {
            this.agent = agent;
        }

        public abstract int ActiveContext { get; }
        public abstract float Frequency { get; }
        public abstract int ActiveID { get; }
        public abstract int LastTicked { get; }
        public abstract int LastTickedAction { get; set; }
        public abstract int LastTickedDecorator { get; set; }
        public abstract float LastTickTime { get; }
        public abstract string Name { get; }
        public abstract int ActiveComponent { get; }
        public abstract bool TickInit { get; }
        public abstract int DataSize { get; }
        public abstract bool DebugAvailable { get; }
        public abstract object AssetData { get; }
        public abstract object ActiveAssetComponent { get; }
        public abstract object ActiveReferenceTree { get; }

        public abstract BehaveResult Tick(IAgent agent, Tree sender, object data);
        public abstract void Reset(IAgent agent, Tree sender, object data);
        public abstract BehaveResult TickAgent(IAgent agent, int id, bool init, Tree sender, string stringParameter, float floatParameter, object data);
        public abstract void ResetAgent(IAgent agent, int id, Tree sender, string stringParameter, float floatParameter, object data);

        public abstract void SetInitForward(int id, TickForward init);
        public abstract void SetTickForward(int id, TickForward tick);
        public abstract void SetResetForward(int id, ResetForward reset);
        public abstract void SetInitForward(int id, TickForwardShort init);
        public abstract void SetTickForward(int id, TickForwardShort tick);
        public abstract void SetResetForward(int id, ResetForwardShort reset);
        public abstract void SetTickForward(int id, TickForwardProperty tick);
        public abstract void SetResetForward(int id, ResetForwardProperty reset);

        public abstract void ReflectForwards(object target);
        public abstract void ResetForwards();
    }
}
