/// <summary>
/// Marks the handler at the root of a scene or popup.
/// </summary>
public interface IHandlerBase
{
}
