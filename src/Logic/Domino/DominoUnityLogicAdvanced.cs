/*
 * Base for the domino logic blocks. It gives each block typed access to the owning
 * DominoController and to that controller's save data, Manager and MManager. It also routes
 * switching the active block and raising global events through the parent. The properties read
 * from the controller on each access, so a Manager replaced by CreateManager is seen at once.
 */
using Domino;

namespace Logic.Domino
{
    public abstract class DominoUnityLogicAdvanced : UnityLogicAdvanced, ILogic, IUnityLogic
    {
        public DominoController Controller
        {
            // The cast throws InvalidCastException if the parent is not a DominoController.
            get { return (DominoController)ParentAdvanced; }
        }

        protected DominoUnityLogicAdvanced()
        {

        }

        public GameSaveData SaveData
        {
            get { return Controller.SaveData; }
        }

        public Manager Manager
        {
            get { return Controller.Manager; }
        }

        public ManagerMultiplayer MManager
        {
            get { return Controller.MManager; }
        }

        public void SetActiveLogic(string name, params object[] args)
        {
            ParentAdvanced.SetActiveLogic(name, args);
        }

        public void SetActiveLogic(ILogic logic, params object[] args)
        {
            ParentAdvanced.SetActiveLogic(logic, args);
        }

        /// <summary>
        /// Обработать глобальное событие тем или иным образом, который доступны всем логические блокам контроллера.
        /// </summary>
        public void DoGlobalEvent(string eventName, params object[] args)
        {
            // The sender passed along is this block, not the controller.
            ParentAdvanced.DoGlobalEvent(this, new LogicEventArgs(eventName, args));
        }
    }
}
