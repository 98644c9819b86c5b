/*
 * Singleton holding the player's wealth, wealth-per-second rate and per-sector moral stats.
 * Changes made through the Wealth property or the per-interval coroutine raise OnWealthUpdated and
 * run CheckWin. CheckWin loads a prison, wealthy or hero ending scene when wealth crosses the
 * configured bounds, choosing by total moral. Sector effects adjust clamped sector stats and raise
 * OnMoralUpdated. After each scene load the UI manager reference is filled in if missing, and
 * RandomEventManager registers itself here.
 */
using System.Runtime.CompilerServices;
using System;
using System.Collections;
using System.Collections.Generic;
using PixeLadder.EasyTransition;
using UI;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Serialization;
using UnityEngine.Rendering;
using AYellowpaper.SerializedCollections;

namespace Core
{
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake by the first instance; other code reaches the manager through it.
        /// </summary>
        public static GameManager GameManagerInstance;
        [HideInInspector]
        public UIManager uiManager;

        [HideInInspector]
        public RandomEventManager randomEventManager;

        [Header("Values")]
        [SerializeField] private float wealth = 10000;

        #region Events
        public event EventHandler<OnWealthUpdatedEventArgs> OnWealthUpdated;
        public event EventHandler<OnMoralUpdatedEventArgs> OnMoralUpdated;

        #endregion

        #region EventArgs & Classes

        public class OnStatUpdatedEventArgs : EventArgs
        {
            public float PreviousStat;
            public float NewStat;
            /// <summary>
            /// Computed on read: a change from 800 to 1000 gives 200.
            /// </summary>
            public float StatDifference => NewStat - PreviousStat;

            public OnStatUpdatedEventArgs(float previousStat,
                float newStat)
            {
                this.PreviousStat = previousStat;
                this.NewStat = newStat;
            }

        }

        public class OnWealthUpdatedEventArgs : OnStatUpdatedEventArgs
        {
            /// <summary>
            /// True only when the event is raised by the per-interval coroutine rather than by the
            /// Wealth setter.
            /// </summary>
            public bool IsFromWealthPerSecond;


            public OnWealthUpdatedEventArgs(float previousStat, float newStat, 
                bool isFromWealthPerSecond = false) : base(previousStat, newStat)
            {
                this.IsFromWealthPerSecond = isFromWealthPerSecond;
            }
        }

        /// <summary>
        /// For current Moral event use: UpdateMoral & CalculateMoral
        /// </summary>
        public class OnMoralUpdatedEventArgs : OnStatUpdatedEventArgs
        {
            public Sector AffectedSector;

            public OnMoralUpdatedEventArgs(float previousStat, float newStat, Sector affectedSector) : base(previousStat, newStat)
            {
                this.AffectedSector = affectedSector;
            }
        }

        #endregion

        [SerializeField] public float maximumMoral = 1000;

        /// <summary>
        /// Seconds between per-second ticks, and also the multiplier for each tick's gain.
        /// </summary>
        [SerializeField] private float updateHelathPerSIntverall = 3;
        private float _wealthPerSecond;

        public float WealthPerSecond
        {
            get { return _wealthPerSecond; }
            // The event fires before the field is assigned, so its args carry the old rate as
            // PreviousStat and the new one as NewStat.
            set
            {
                InvokeOnWealthPerSecondUpdated(value);
                _wealthPerSecond = value;
            }
        }

        private void InvokeOnWealthPerSecondUpdated(float value, bool isFromWealthPerSecond = false)
        {
            OnWealthPerSecondUpdated?.Invoke(this,
            new OnWealthUpdatedEventArgs(_wealthPerSecond,value, isFromWealthPerSecond));
        }

        public event EventHandler<OnStatUpdatedEventArgs> OnWealthPerSecondUpdated;

        public float Wealth
        {
            get { return wealth; }
            // Raises the event with the old value before storing the new one, then checks end
            // conditions, so listeners hear the change even if an ending scene loads right after.
            set
            {

                InvokeOnWealthUpdated(value, wealth);
                wealth = value;
                CheckWin();
            }
        }
        private void InvokeOnWealthUpdated(float newWealth, float prevWealth, bool isFromWealthPerSecond = false)
        {
            OnWealthUpdated?.Invoke(this, new OnWealthUpdatedEventArgs(prevWealth, newWealth, isFromWealthPerSecond));
        }


        private void Start()
        {
            WealthPerSecond = 0;

            StartCoroutine(LateStart());
            StartCoroutine(WealthPerSecondC());
        }


        /// <summary>
        /// Runs forever from Start, with the first pass happening immediately. It writes the field
        /// rather than the property, so it raises OnWealthUpdated itself, flagged
        /// IsFromWealthPerSecond, and calls CheckWin itself. With an interval of 3 and a rate of 50
        /// each pass adds 150.
        /// </summary>
        private IEnumerator WealthPerSecondC()
        {
            while (true)
            {
                var previousWealth = wealth;
                // Adds one interval's worth (rate times seconds) at once, checks the limits, then
                // waits.
                this.wealth += this.updateHelathPerSIntverall * this._wealthPerSecond;
                InvokeOnWealthUpdated(this.wealth, previousWealth, true);
                CheckWin();

                yield return new WaitForSeconds(this.updateHelathPerSIntverall);

            }

        }

        /// <summary>
        /// After one frame, listeners that subscribed in Start receive the initial wealth, with
        /// previous equal to new and difference 0. They also receive the moral total, reported as
        /// both old and new with Health as the sector.
        /// </summary>
        private IEnumerator LateStart()
        {
            yield return 0;

            OnWealthUpdated?.Invoke(this, new OnWealthUpdatedEventArgs(Wealth, Wealth));

            var calculatedMoral = CalculateMoral();
            UpdateMoral(calculatedMoral, Sector.Health);

        }



        /// <summary>
        /// Keyed by sector. RunSectorEffects and SectorEvent index it directly, so every sector
        /// they use needs an entry here.
        /// </summary>
        public SerializedDictionary<Sector, float> _privateSectorStats;
        public SerializedDictionary<Sector, float> SectorStats => this._privateSectorStats;

        /// <summary>
        /// Takes the old total as a parameter, recomputes the new total for the event, then checks
        /// end conditions.
        /// </summary>
        private void UpdateMoral(float oldMoral, Sector sector)
        {
            OnMoralUpdated?.Invoke(this, new OnMoralUpdatedEventArgs(oldMoral, CalculateMoral(), sector));            

            CheckWin();
        }


        #region Game Over Values
        [Header("Game Over")]
        [SerializeField]
        private float minWealthBeforeLoss = -10000000;

        [SerializeField]
        private float maxWealthWinWealthly = 100000000;

        [SerializeField]
        private String sceneWinPrison = "PrisonEnding";

        [SerializeField]
        private String sceneWinWealthly = "WealthEnding";

        [SerializeField]
        private String sceneWinHero = "HeroEnding";



        #endregion
        /// <summary>
        /// Looks up the scene transitioner on every call. Wealth below minWealthBeforeLoss loads
        /// the prison scene. Wealth above maxWealthWinWealthly loads the wealthy ending when total
        /// moral is negative, otherwise the hero ending, so a moral of exactly 0 counts as hero.
        /// Each branch restores a time scale of 1.
        /// </summary>
        private void CheckWin()
        {
            var transition = FindAnyObjectByType<SceneTransitioner>();
            if (Wealth < minWealthBeforeLoss)
            {
                // lose condition
                transition.LoadScene(sceneWinPrison);
                Time.timeScale = 1;
            }
            else if (Wealth > maxWealthWinWealthly)
            {
                if (CalculateMoral() < 0)
                {
                    Time.timeScale = 1;
                    // Wealthy win, not enough moral
                    transition.LoadScene(sceneWinWealthly);
                }
                else
                {
                    Time.timeScale = 1;
                    // Wealth + Moral = HERO!
                    transition.LoadScene(sceneWinHero);
                }
            }
        }
        /// <summary>
        /// Captures the total before any change, so each OnMoralUpdated in the loop reports that
        /// same starting total as its previous value, not the value after the prior effect.
        /// </summary>
        public void RunSectorEffects(List<SectorEffect> effects)
        {
            var previousMoral = CalculateMoral();
            foreach (var effect in effects)
            {
                this._privateSectorStats[effect.sectorToAffect] += effect.increaseSectorBy;

                // Each sector is clamped to ±maximumMoral after adding: with a max of 1000, 900 +
                // 300 stores 1000.
                this._privateSectorStats[effect.sectorToAffect] =
                    Mathf.Clamp(this._privateSectorStats[effect.sectorToAffect],-this.maximumMoral, this.maximumMoral);
                
                UpdateMoral(previousMoral, effect.sectorToAffect);
            }
        }


        /// <summary>
        /// Sums sector values in dictionary order and pins the running total to ±maximumMoral
        /// whenever a step would cross it. With max 1000 and values 800, 400, -300 the steps are
        /// 800, 1000 (pinned), 700. In the order -300, 800, 400 the result is 900, so order
        /// matters.
        /// </summary>
        public float CalculateMoral()
        {
            var moral = 0f;

            foreach (var sectorStat in this.SectorStats)
            {
                if (moral + sectorStat.Value >= maximumMoral)
                {
                    moral = maximumMoral;

                }
                else if (moral + sectorStat.Value <= -maximumMoral)
                {
                    moral = -maximumMoral;
                }
                else
                {
                    moral += sectorStat.Value;
                }
            }
            return moral;
        }


        /// <summary>
        /// Only the first instance becomes the singleton and listens for scene loads; any extra
        /// copy destroys its own component.
        /// </summary>
        private void Awake()
        {
            if (GameManagerInstance == null)
            {
                GameManagerInstance = this;

                UnityEngine.SceneManagement.SceneManager.sceneLoaded += SceneLoaded;


            }
            else
            {
                Destroy(this);
            }
        }

        private void OnDestroy()
        {
            UnityEngine.SceneManagement.SceneManager.sceneLoaded -= SceneLoaded;
        }

        /// <summary>
        /// Fills uiManager only when it is empty, so the reference is kept across loads until that
        /// object is destroyed, which Unity's null check then reports as null.
        /// </summary>
        private void SceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
        {
            if (this.uiManager == null)
            {
                this.uiManager = FindAnyObjectByType<UIManager>();
            }
        }
    }
}
