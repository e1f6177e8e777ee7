using UnityEngine;

/// <summary>
/// The package list; so far only its way back to the main scene.
/// </summary>
public class PackageSceneHandler : MonoBehaviour, IGameScene
{
    public void OnEnterScene(object param)
    {
    }

    public void OnLeaveScene()
    {
    }

    private void OnEscape()
    {
        Scene.ChangeTo("MainScene", null);
    }
}
