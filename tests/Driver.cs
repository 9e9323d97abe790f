using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Drives the start as a person does: a session of host/ on its own data folder, fed commands,
    /// returning what it printed, with the deals seeded so that a run repeats. Each session loads
    /// the game afresh, as a new process would, so that no static state passes from one start to
    /// the next.
    /// </summary>
    public sealed class Driver : IDisposable
    {
        static readonly string[] own = { "Host", "Domino", "Stubs", "GameServer", "LitJson" };

        readonly string[] options;
        readonly StringWriter output = new StringWriter();
        AssemblyLoadContext context;
        object session;

        public Driver(params string[] options)
        {
            DataPath = Path.Combine(Path.GetTempPath(), "domino-test-" + Guid.NewGuid().ToString("N"));
            this.options = new[] { "--data", DataPath, "--seed", "1" }.Concat(options).ToArray();
        }

        public string DataPath { get; private set; }

        /// <summary>Everything printed since the driver began.</summary>
        public string Output
        {
            get { return output.ToString(); }
        }

        /// <summary>Starts the program and returns what its start printed.</summary>
        public string Start()
        {
            context = new Fresh();
            Assembly host = context.LoadFromAssemblyName(new AssemblyName("Host"));
            Type sessionType = host.GetType("Host.Session");
            object parsed = host.GetType("Host.Options").GetMethod("Parse").Invoke(null, new object[] { options });
            return Capture(() =>
            {
                session = Activator.CreateInstance(sessionType, parsed, output);
                Call("Start");
            });
        }

        /// <summary>Carries out one command and returns what it printed.</summary>
        public string Send(string command)
        {
            return Capture(() => Call("Execute", command));
        }

        public string Look()
        {
            return Send("look");
        }

        /// <summary>The controller's state that was printed last.</summary>
        public string State
        {
            get
            {
                MatchCollection states = Regex.Matches(Output, "state: (\\w+)");
                return states.Count == 0 ? null : states[states.Count - 1].Groups[1].Value;
            }
        }

        /// <summary>Into the lobby as a guest: past the first start's sign-in and the day's bonus that each new server offers.</summary>
        public void EnterLobby()
        {
            if (State == "login_game") Send("tap guest");
            if (State == "daily")
            {
                Send("tap collect");
                Send("tap message_ok");
            }
        }

        /// <summary>
        /// Calls a static method in this session's own copy of an assembly, such as a stand-in's
        /// switch for tests (Stubs, Unibiller.SetPaying); call it again after a restart.
        /// </summary>
        public object CallStatic(string assembly, string type, string method, params object[] args)
        {
            return context.LoadFromAssemblyName(new AssemblyName(assembly)).GetType(type).GetMethod(method).Invoke(null, args);
        }

        public bool Quit
        {
            get { return (bool)session.GetType().GetProperty("Quit").GetValue(session); }
        }

        /// <summary>Ends the program as the end of its input does, and starts it again on the same data.</summary>
        public string Restart()
        {
            End();
            return Start();
        }

        public void End()
        {
            if (session != null) Capture(() => Call("End"));
            session = null;
        }

        public void Dispose()
        {
            End();
            try
            {
                Directory.Delete(DataPath, true);
            }
            catch (IOException)
            {
            }
        }

        object Call(string method, params object[] args)
        {
            try
            {
                return session.GetType().GetMethod(method).Invoke(session, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        string Capture(Action action)
        {
            int from = output.GetStringBuilder().Length;
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString().Substring(from);
        }

        sealed class Fresh : AssemblyLoadContext
        {
            public Fresh() : base(true)
            {
            }

            protected override Assembly Load(AssemblyName name)
            {
                string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
                return own.Contains(name.Name) && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
            }
        }
    }
}
