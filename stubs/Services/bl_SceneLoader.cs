// Stand-in for the bl_SceneLoader asset's loader component (global namespace). There is no
// loading screen: LoadLevel loads the named scene directly.
using UnityEngine;
using UnityEngine.SceneManagement;

public class bl_SceneLoader : MonoBehaviour
{
    public void LoadLevel(string scene) => SceneManager.LoadScene(scene);
}
