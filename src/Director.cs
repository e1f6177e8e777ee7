using UnityEngine;

/// <summary>
/// The game's start: loads the data and opens the first scene; passes the back key on to the
/// current scene.
/// </summary>
public class Director : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);

        DataContainer<Data.Root>.Load();

        Scene.ChangeTo("MainScene", null);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Scene.Escape();
        }
    }
}
