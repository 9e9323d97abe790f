/*
 * Adds a per-frame OnUpdate hook, empty by default, to the base logic.
 */
using UnityEngine;

namespace Logic
{
    public class UnityLogicBase : LogicBase, IUnityLogic
    {
        public virtual void OnUpdate(float deltaTime, params object[] args)
        {
        }
    }
}
