/*
 * Controller that keeps logic nodes in a dictionary by name, switches the active one by name
 * through the base controller, and broadcasts named events to subscribers of OnGlobalEvent. A
 * logic must be added under a name before SetActiveLogic or the indexer can find that name, and
 * Add makes this controller the logic's Parent.
 */
using System.Collections;
using System.Collections.Generic;

namespace Logic
{
	public abstract class LogicControllerAdvancedBase : LogicControllerBase, IEnumerable, ILogicController, ILogicControllerAdvanced
	{
        protected LogicControllerAdvancedBase()
		{
		}

        Dictionary<string, ILogic> logics = new Dictionary<string, ILogic>();

        public virtual event DLogicEvent OnGlobalEvent;

        public ILogic this[string name]
		{
			// An unknown name throws KeyNotFoundException.
			get { return logics[name]; }
		}

        public IUnityLogic UnityActive
        {
            // Null when nothing is active or when the active logic is not an IUnityLogic.
            get { return Active as IUnityLogic; }
        }

        public virtual void DoGlobalEvent(object sender, LogicEventArgs args)
        {
            // With no subscribers, nothing is raised.
            if (OnGlobalEvent != null)
            {
                OnGlobalEvent(sender, args);
            }
        }

        public virtual void DoGlobalEvent(object sender, string event_name)
        {
            DoGlobalEvent(sender, new LogicEventArgs(event_name));
        }

        public virtual void DoGlobalEvent(object sender, string event_name, params object[] args)
        {
            DoGlobalEvent(sender, new LogicEventArgs(event_name, args));
        }
        
		public void SetActiveLogic(string name, params object[] args)
		{
            // An empty name deactivates the current logic without activating another.
            base.SetActiveLogic(name == string.Empty ? null : logics[name], args);
		}

		public void Remove(string name)
		{
			logics.Remove(name);
		}

		public void Add(string name, ILogic logic)
		{
			logic.Parent = this;
			// A duplicate name throws ArgumentException.
			logics.Add(name, logic);
		}

        public IEnumerator GetEnumerator()
        {
            // The enumeration yields KeyValuePair<string, ILogic> entries.
            return logics.GetEnumerator();
        }

        public virtual void Do(params object[] args)
		{
		}

        public virtual void Init()
        {
        }

		public virtual void OnUpdate(float deltaTime, params object[] args)
        {
        }

        public virtual void Refresh()
        {
        }
    }
}
