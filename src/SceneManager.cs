using UnityEngine;

/// <summary>
/// Loads the game's scenes through the engine.
/// </summary>
public class SceneManager
{
    public AsyncOperation LoadScene( string scene_name )
    {
        return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync( scene_name );
    }
}
