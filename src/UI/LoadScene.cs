using PixeLadder.EasyTransition;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Used to load the configured scene
    /// for example used on retry button
    /// </summary>
    public class LoadScene : MonoBehaviour
    {
        /// <summary>
        /// name of the scene which is loaded by the button
        /// </summary>
        public string sceneToLoad;
        public void LoadSceneButton()
        {
            // Throws if no SceneTransitioner is present in the current scene.
            FindAnyObjectByType<SceneTransitioner>().LoadScene(sceneToLoad, null);
        }
    }
}
