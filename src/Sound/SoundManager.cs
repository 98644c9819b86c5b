/*
 * Plays music and wealth-change sounds through one static instance; a later copy destroys its own
 * GameObject in Awake. Start subscribes to GameManager wealth updates outside menu scenes,
 * destroys active AudioSources that are already playing, such as music carried over from an
 * earlier scene, then starts the main track. Each sound is a new instance of the audio source
 * prefab made by PlayAudioClip, and the looping track is kept in mainMusicObject so
 * SetMusicToSecondary can swap it.
 */
using Core;
using UnityEngine;

namespace Sound
{
    /// <summary>
    /// Responsible for playing background sound and sound to music events
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        [SerializeField] private AudioClip chaChingClip, looseMoneyClip, mainMusicClip, secMusicClip;
        [SerializeField] private GameObject audioSourcePrefab;
        public static SoundManager soundMInstance;

        private GameObject mainMusicObject;

        [SerializeField] private bool isMenuScene;

        private void Awake()
        {
            if (soundMInstance == null)
            {
                soundMInstance = this;
            }
            else
            {
                Destroy(gameObject);
            }
        }

        private GameManager _manager => GameManager.GameManagerInstance;
        private void Start()
        {
            if (!isMenuScene)
            {
                _manager.OnWealthUpdated += OnWealthUpdated;
            }
            // remove all already instantiated sources no need for them
            foreach (var audioSource in FindObjectsByType<AudioSource>(FindObjectsInactive.Exclude, FindObjectsSortMode.None))
            {
                if (audioSource.isPlaying)
                {
                    Destroy(audioSource.gameObject);
                }
            }
            
            mainMusicObject = PlayAudioClip(mainMusicClip,1,true);
        }

        public void SetMusicToSecondary()
        {
            if(mainMusicObject != null)
                Destroy(mainMusicObject);
            mainMusicObject = PlayAudioClip(secMusicClip,1,true);
        }

        private void OnWealthUpdated(object sender, GameManager.OnStatUpdatedEventArgs onStatUpdatedEventArgs)
        {
            // A zero change plays nothing; a rise of 5 plays the cha-ching clip and a drop of 5
            // plays the loss clip, both at 0.3 volume.
            if(onStatUpdatedEventArgs.StatDifference == 0)
                return;
            
            if (onStatUpdatedEventArgs.StatDifference > 0)
            {
                PlayAudioClip(chaChingClip,.3f);
            }
            else
            {
                PlayAudioClip(looseMoneyClip,.3f);
            }
        }
        private GameObject PlayAudioClip(AudioClip clip, float volume = 1f,bool loop = false)
        {
            var audioSourceObject = Instantiate(audioSourcePrefab, transform.parent);
            var audioSource = audioSourceObject.GetComponent<AudioSource>();
            audioSource.clip = clip;
            audioSource.Play();
            audioSource.volume = volume;
            audioSource.loop = loop;
            
            // One-shot sounds remove themselves once the clip length has elapsed.
            if(!loop) Destroy(audioSourceObject,clip.length);
            
            if (loop)
            {
                // Looping music is detached from the parent and survives scene loads until Start
                // in the next scene, or SetMusicToSecondary, destroys it.
                audioSourceObject.transform.parent = null;
                DontDestroyOnLoad(audioSourceObject.gameObject);
            }

            return audioSourceObject;
        }
    }
}
