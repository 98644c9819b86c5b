/*
 * Title screen button handlers: each one starts the game scene, quits, plays a credits animation
 * trigger, or shows or hides the how-to-play panel, then plays the click sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UI
{
    public class TitleScrene_Manager : MonoBehaviour
    {
        [SerializeField] private GameObject htpPanel;
        [SerializeField] private string sceneToLoad;

        [SerializeField] private Animator creditsAnimator;

        [SerializeField] private AudioSource clickSound;
        
        void Start()
        {
            // The how-to-play panel starts hidden, whatever its state in the scene.
            htpPanel.SetActive(false);
        }

        public void StartGame()
        {
           SceneManager.LoadScene(sceneToLoad);
           clickSound.Play();
        }

        public void QuitGame()
        {
            // Application.Quit has no effect in the Unity editor, so there the log line is the
            // only visible result.
            Application.Quit();
            Debug.Log("Quited the Game");
            clickSound.Play();
        }

        public void OpenCredits()
        {
            creditsAnimator.SetTrigger("creditspull");
            clickSound.Play();
        }

        public void CloseCredits()
        {
            creditsAnimator.SetTrigger("creditspush");
            clickSound.Play();
        }

        public void OpenHTP()
        {
            htpPanel.SetActive(true);
            clickSound.Play();
        }

        public void CloseHTP()
        {
            htpPanel.SetActive(false);
            clickSound.Play();
        }
    }
}
