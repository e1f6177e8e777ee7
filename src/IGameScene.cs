/// <summary>
/// A scene's handler: Scene calls OnEnterScene with the parameter it was opened with, and
/// OnLeaveScene before it is closed.
/// </summary>
public interface IGameScene
{
    void OnEnterScene(object param);
    void OnLeaveScene();
}
