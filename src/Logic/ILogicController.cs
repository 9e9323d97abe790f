namespace Logic
{
    /// <summary>
    /// Holds the active state.
    /// </summary>
    public interface ILogicController
    {
        ILogic Active { get; set; }
    }
}
