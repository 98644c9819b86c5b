using System;
using System.Collections;
using System.Collections.Generic;
using Core;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace UI
{
    /// <summary>
    /// responsible for all bind and real time UI content
    /// </summary>
    public class UIManager : MonoBehaviour
    {
        [Header("Text Assignables")]
        [SerializeField]  private TMP_Text wealthText;
        [SerializeField] private GameObject randomEventSpawnPoint;
        [SerializeField] private GameObject randomEventPrefab;
        [SerializeField]  private TMP_Text wealthPerSecondText;

        [Header("Chat Box Money")] [SerializeField]
        private GameObject chatBoxParent;
        [SerializeField] private GameObject chatMsgPrefab;

        [Header("Toast Box")] [SerializeField] private GameObject toastSpawnPoint;
        
        [SerializeField] private GameObject wealthPerSecondChangeSpawnPoint;

        [SerializeField] private GameObject toastSpawnPrefab;
        [SerializeField] private GameObject choicePrefab, choiceSpawnSlotsParent;
        
        [FormerlySerializedAs("choiceCanvas")] [SerializeField] private GameObject randoMEventCanvas;

        private Dictionary<GameObject,ChoiceMono> _choiceSpawnSlots;
        
        #region managers
            private GameManager _manager;
            private SliderManager _sliderManager;
        #endregion

        private GameObject _previousToast;

        /// <summary>
        /// determines the msg appearance
        /// there always be something to hint what event just occured
        /// </summary>
        public enum DialogueType
        {
            Error,
            Info,
            Debug
        }

        private void Awake()
        {
            _choiceSpawnSlots = new Dictionary<GameObject, ChoiceMono>();
            foreach (Transform child in choiceSpawnSlotsParent.transform)
            {
                // Each child of the parent is one slot; null marks it free. The number of children
                // limits how many cards can be shown at once.
                _choiceSpawnSlots.Add(child.gameObject,null);
            }

            // Subscribed in Awake so that any popup completing is handled even before Start runs.
            EventCompleted += OnEventCompleted;
        }

        /// <summary>
        /// calls when the current random event which is prompt is completed
        /// currently used to override the completed timescale of 0 to 1 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnEventCompleted(object sender, EventArgs e)
        {
            foreach (var button in randoMEventCanvas.GetComponentsInChildren<Button>())
            {
                button.interactable = false;
            }
            // have to instaclose otherwise weird stuff happens with timescale
            // not the best way but gets the job done
            randoMEventCanvas.GetComponentInChildren<Animator>().SetTrigger("Exit");
            
            // Undoes the timeScale of 0 set when the popup opened.
            Time.timeScale = 1;
        }

        public EventHandler EventCompleted;

        private void Start()
        {
            _manager = GameManager.GameManagerInstance;
            _sliderManager = FindFirstObjectByType<SliderManager>();
            
            _manager.OnWealthUpdated += OnWealthUpdated;
            _manager.OnMoralUpdated += OnMoralUpdated;
            _manager.OnWealthPerSecondUpdated += OnWealthPerSecondUpdated;

            randoMEventCanvas.SetActive(false);
            wealthPerSecondText.enabled = false;
        }

        /// <summary>
        /// Called whenever the wealth per second stat is changed in GameManager
        /// updates UI about it real time
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">contains information about the updated stat</param>
        private void OnWealthPerSecondUpdated(object sender, GameManager.OnStatUpdatedEventArgs e)
        {
            // The wealth per second line is hidden while income is zero or negative.
            wealthPerSecondText.enabled = e.NewStat > 0;
            wealthPerSecondText.text = $"Wealth / s: {e.NewStat}";

            if(e.StatDifference == 0 )
                return;
            
            // display increase or descrese in msg area
            var msg = ((e.StatDifference > 0 ) ? "+" : "-" )+ " | " +
                      $"{Mathf.Abs(e.StatDifference)} Wealth / s";
            
            
            SpawnMsgToastObject(msg,DialogueType.Info,e.StatDifference > 0 ? Color.green : Color.red,false,wealthPerSecondChangeSpawnPoint);

        }
    
        /// <summary>
        /// Called whenever the moral stat is changed in GameManager
        /// updates UI about it real time
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">contains information about the updated stat</param>
        private void OnMoralUpdated(object sender, GameManager.OnMoralUpdatedEventArgs e)
        {
            _sliderManager._sliderValue = e.NewStat;
            if(e.StatDifference == 0 )
                return;
            
            // display increase or decrease in msg area
            var msg = ((e.StatDifference > 0 ) ? "+" : "-" )+" | "+
                      $"{Mathf.Abs(e.StatDifference)} {e.AffectedSector.ToString()}";

            
            // Every nonzero moral change shakes the camera.
            CinemachineShake.Instance.ShakeCamera(0.5f,0.1f);

            ShowMsg(msg,DialogueType.Info,e.StatDifference > 0 ? Color.green : Color.red);
        }

        /// <summary>
        /// Called whenever the wealth stat is changed in GameManager
        /// updates UI about it real time
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">contains information about the updated stat</param>
        private void OnWealthUpdated(object sender, GameManager.OnWealthUpdatedEventArgs e)
        {
            // Passive income ticks do not shake the camera; only direct wealth changes do.
            if(!e.IsFromWealthPerSecond) CinemachineShake.Instance.ShakeCamera(0.5f,0.1f);
            
            // The value is rounded to a whole number by Convert.ToInt64; zero gets neither a sign
            // nor the green color.
            wealthText.SetText((e.NewStat > 0 ? "+" : "") + $"{Convert.ToInt64(e.NewStat)}");
            var green = new Color32(87, 110, 59, 255);
            var red = new Color32(226, 4, 0, 255);

            wealthText.color = (e.NewStat > 0 ? green : red);
            
            
            // nothing to report when the wealth did not change
            if(e.StatDifference == 0)
                return;
            
            
            // display increase or decrease in msg area
            var msg = ((e.StatDifference > 0 ) ? "+" : "-" ) + " | " +
                      $"{Mathf.Abs(e.StatDifference)} $";
            
            ShowMsg(msg,DialogueType.Info,e.StatDifference > 0 ? Color.green : Color.red);
        }

        /// <summary>
        /// Generates instanced prefab about chosen choice to the next available slot
        /// </summary>
        /// <param name="choice">instance of the Choice object with necessary info</param>
        public ChoiceMono CreateAndSpawnChoiceObject(Choice choice)
        {
            // A queued event starts only when the next choice spawns, 0.2 s later in scaled time,
            // so it opens after that card appears.
            if (queuedEvent != null)
            {
                StartCoroutine(StartEventDelayed(queuedEvent));
            }
           
            // Parented under the slot parent first so the instance exists before a slot is picked;
            // it is moved into the slot below.
            var choiceObject = Instantiate(choicePrefab,choiceSpawnSlotsParent.transform);

            var choiceMono = choiceObject.GetComponent<ChoiceMono>();
            choiceMono.choice = choice;
          

            var slot = FindFreeChoiceSpawnPoint(choiceMono);
            if (slot == null)
            {
                // shouldn't happen ever
               Debug.LogError("Should not happen, no sapwn points free but tried spawning?");
               Destroy(choiceObject);
               return null;
            }
         
         
            // worldPositionStays false makes the card take the slot's local layout.
            choiceObject.transform.SetParent(slot.transform, false);

            return choiceMono;
        }
        /// <summary>
        /// Returns the free choice spawn slot from structure determined to be free
        /// if no free slots if found null is returned
        /// </summary>
        /// <returns>choice Spawn slot</returns>
        private GameObject FindFreeChoiceSpawnPoint(ChoiceMono forChoice)
        {
            foreach (var (spawnSlot, choiceMono) in _choiceSpawnSlots)
            {
                // A slot is free when empty or when its card is only animating out; claiming it
                // overwrites that entry.
                if (choiceMono == null || choiceMono.isBeingDestroyed)
                {
                    _choiceSpawnSlots[spawnSlot] = forChoice;
                    return spawnSlot;
                }
            }
            
            Debug.LogError("Error in UIMangaer.cs : Find choice Spawn Point. " +
                           "More choices spawned as existing spawn points?");
            return null;
        }

        #region Toast and message Spawn
        public void ShowToast(string msg,DialogueType dialogueType = DialogueType.Info, Color textColor = default)
        {
            // Only one toast is visible at a time; a new one replaces the old.
            if (_previousToast != null)
                Destroy(_previousToast);

            _previousToast = SpawnMsgToastObject(msg,dialogueType,textColor, true, toastSpawnPoint);
        }

        public void ShowMsg(string msg, DialogueType dialogueType = DialogueType.Info, Color textColor = default)
        {
            SpawnMsgToastObject(msg,dialogueType,textColor, false, chatBoxParent);
        }

        private GameObject SpawnMsgToastObject(string msg,DialogueType dialogueType,Color textColor ,bool isToast, GameObject spawnPoint)
        {
            // Default Color is transparent black, so an omitted color becomes white.
            if (textColor == default)
                textColor = Color.white;
            
            var newObject = Instantiate(isToast ? toastSpawnPrefab : chatMsgPrefab, spawnPoint.transform);
            var chatMessageUI = newObject.GetComponent<ChatMessageUI>();

            chatMessageUI.message = msg;
            chatMessageUI.dialogueType = dialogueType;
            chatMessageUI.color = textColor;

            return newObject;
        }
        #endregion

        private RandomEvent queuedEvent;
        public void StartEvent(RandomEvent eventToStart)
        {
            // Only one event is held in the queue; a second call before the next spawn replaces
            // the first.
            queuedEvent = eventToStart;
        }

        private IEnumerator StartEventDelayed(RandomEvent eventToStart)
        {
            queuedEvent = null;
            yield return new WaitForSeconds(0.2f);

            ActuallyStartEvent(eventToStart);
           
        }
        private void ActuallyStartEvent(RandomEvent eventToStart)
        {
            queuedEvent = null;
            var eventObject = Instantiate(randomEventPrefab, randomEventSpawnPoint.transform);
            
            // Pausing at timeScale 0 stops scaled-time waits and animations until OnEventCompleted
            // restores it.
            Time.timeScale = 0;
            randoMEventCanvas.SetActive(true);
            // GetComponentInParent also checks the spawned object itself before its parents.
            eventObject.GetComponentInParent<Animator>().SetTrigger("Start");
            var script = eventObject.GetComponent<RandomEventButtonScript>();
            script.RandomEvent = eventToStart;


        }

        private Vector2 CalcRandomEventPopupPosition()
        {
            Vector3 basePosition = randomEventSpawnPoint.GetComponent<RectTransform>().position;
            float radiusXY = 1;
            float minX = basePosition.x - radiusXY;
            float maxX = basePosition.x + radiusXY;
            float minY = basePosition.y - radiusXY;
            float maxY = basePosition.y + radiusXY;

            return new Vector2(Random.Range(minX, maxX), Random.Range(minY, maxY));

        }
    }
}
