/// <summary>
/// Marks the components that link global logic events to the game components on their object.
/// </summary>
public interface IAssigner
{
}
