/*
 * Schedules random events. A countdown starts at a random value between minEventDelay and
 * maxEventDelay and ticks down in Update. When it expires, one event is chosen and started, then
 * the countdown restarts. A sector event whose stat has crossed its threshold is preferred with
 * probabilityToPreferSectorEvent; otherwise a normal event runs. Both pickers avoid events already
 * in _previousEvents, and Start registers this manager with GameManager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UI;
using System.Linq;
using Unity.VisualScripting;

namespace Core
{
    public class RandomEventManager : MonoBehaviour
    {
        public List<RandomEvent> normalEvents;



        public List<SectorEvent> sectorEvents;

        public float minEventDelay = 5f;
        public float maxEventDelay = 10f;

        /// <summary>
        /// Grows by one for each started event and is trimmed only when a normal pick fails 25
        /// times.
        /// </summary>
        private List<RandomEvent> _previousEvents;
        private float timer;
        /// <summary>
        /// Blocks repeat firing while the timer sits below zero, until StartTimer rearms it.
        /// </summary>
        private bool timerRunning;

        [Range(0, 1), InspectorLabel("If this is set to 1, there will aways be a Sector event fired instead of a normal event if any is active"), SerializeField]
        private float probabilityToPreferSectorEvent = 0.6f;

        private EventHandler<RandomEvent> _randomEventStarted;


        private void Awake()
        {
            this._previousEvents = new List<RandomEvent>();

        }

        private void Start()
        {
            GameManager.GameManagerInstance.randomEventManager = this;
            StartTimer();
        }

        private void StartEvent()
        {
            // Both candidates are drawn every time, although only one is started.
            var randomSectorEvent = GetActiveSectorEvents();
            var randomEvent = GetNextNormalEvent();

            if (randomSectorEvent == null)
            {
                Debug.Log("No sector event active!");
                StartEvent(randomEvent);
            }
            else
            {
                // With 0.6, a roll below 0.6 starts the sector event, so about 60% of firings that
                // have an eligible sector event use it.
                if (UnityEngine.Random.Range(0f, 1f) < this.probabilityToPreferSectorEvent)
                {
                    StartEvent(randomSectorEvent);
                }
                else
                {
                    StartEvent(randomEvent);
                }
            }

            StartTimer();
        }

        private RandomEvent GetNextNormalEvent()
        {
            // Makes up to 25 draws for an event not in the history. The chosen event is recorded
            // later in StartEvent(RandomEvent), not here.
            for (var i = 0; i < 25; i++)
            {
                var randomEvent = normalEvents[UnityEngine.Random.Range(0, normalEvents.Count)];
                if (!this._previousEvents.Contains(randomEvent))
                {
                    return randomEvent;
                }
            }

            // If all else fails, lower the previous event count by x and return.
            PartiallyClearPreviousEvents();
            return normalEvents[UnityEngine.Random.Range(0, normalEvents.Count)];
        }

        private void PartiallyClearPreviousEvents()
        {
            // Removes indices from Count-5 down to 1, keeping index 0 and the last four entries.
            // With 5 or fewer entries nothing is removed.
            for (var i = this._previousEvents.Count - 5; i > 0; i--)
            {
                this._previousEvents.RemoveAt(i);
            }
        }

        private void StartEvent(RandomEvent eventToStart)
        {
            eventToStart.StartEvent();
            this._previousEvents.Add(eventToStart);
        }

        /// <summary>
        /// Gathers the sector events whose condition holds right now, then draws up to 25 times for
        /// one not in the history. Returns null when none qualify or every draw hits the history.
        /// </summary>
        private SectorEvent GetActiveSectorEvents()
        {
            var sectorEventsEligibleForPopup = new List<SectorEvent>();

            foreach (var sectorEvent in this.sectorEvents)
            {
                if (sectorEvent.CanTriggerSectorEvent())
                {
                    sectorEventsEligibleForPopup.Add(sectorEvent);
                }
            }

            if (sectorEventsEligibleForPopup.Count <= 0)
            {
                return null;
            }

            // We check the same behavior as in GetNextNormalEvent
            for (var i = 0; i < 25; i++)
            {
                var randomSectorEvent = sectorEventsEligibleForPopup[UnityEngine.Random.Range(0, sectorEventsEligibleForPopup.Count)];
                if (!this._previousEvents.Contains(randomSectorEvent))
                {
                    return randomSectorEvent;
                }
            }
            // If all else fails, return null so a normal event is started.
            return null;
        }

        private void StartTimer()
        {
            // Both bounds of Unity's float Random.Range are inclusive, so the delay can equal
            // maxEventDelay.
            this.timer = UnityEngine.Random.Range(this.minEventDelay, this.maxEventDelay);
            this.timerRunning = true;
        }

        void Update()
        {
            // Keeps decreasing even while not running; only StartTimer resets it.
            this.timer -= Time.deltaTime;

            if (this.timer <= 0 && this.timerRunning)
            {
                this.timerRunning = false;
                StartEvent();
            }
        }
    }
}
