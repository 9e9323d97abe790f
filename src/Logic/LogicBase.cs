/*
 * Base state for a logic node: a controller Parent, Active and Busy flags, and OnEnter, Do and
 * OnExit hooks that do nothing until a subclass overrides them. The controller sets Active and
 * calls the enter and exit hooks.
 */
namespace Logic
{
    public abstract class LogicBase : ILogic
    {
        protected LogicBase()
        {
        }

        public ILogicController Parent { get; set; }

        public virtual bool Active { get; set; }

        public virtual bool Busy { get; set; }

        public virtual void OnEnter(params object[] args)
        {
        }

        public virtual void Do(params object[] args)
        {
        }

        public virtual void OnExit(params object[] args)
        {
        }
    }
}
