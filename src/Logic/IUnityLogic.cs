namespace Logic
{
    /// <summary>
    /// A logic state that the controller ticks every frame.
    /// </summary>
    public interface IUnityLogic : ILogic
    {
        void OnUpdate(float deltaTime, params object[] args);
    }
}
