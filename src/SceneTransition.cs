/*
 * Loads a named scene through whichever SceneTransitioner is found, using the fade effect set
 * here.
 */
using PixeLadder.EasyTransition.Effects;
using UnityEngine;
using PixeLadder.EasyTransition;

public class SceneTransition : MonoBehaviour{
    public FadeEffect fadeEffect;

    public void Transition(string sceneName){
        var transitioner = FindAnyObjectByType<SceneTransitioner>();
        transitioner.LoadScene(sceneName, fadeEffect);
    }


}
