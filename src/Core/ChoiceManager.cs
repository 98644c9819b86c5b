/*
 * Keeps a hand of choice cards on screen. Start, each completed card and each paid skip run a
 * coroutine that spawns maxCoices cards through the UI manager. Each card is picked from the
 * choices list while avoiding recent cards, cards already in hand and cards locked by pick count.
 * When one card completes, the rest of the hand is destroyed and a fresh hand is spawned. A flag
 * tells callers whether generation is still settling.
 */
using UI;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AYellowpaper.SerializedCollections;

namespace Core
{
    public class ChoiceManager : MonoBehaviour
    {


        [SerializeField]
        public List<Choice> choices;
        private GameManager _manager;


        [SerializeField]
        public int maxCoices = 3;

        [SerializeField]
        private float generateNewChoiceDelay = 1;


        [SerializeField]
        private float skipChoicePrice = 100;

        private bool _generateChoiceDelayRunning = false;

        private List<Choice> _previousChoices;

        private List<ChoiceMono> _currentChoices;

        /// <summary>
        /// Set by the first instance in Awake; a later instance destroys its own component instead.
        /// </summary>
        public static ChoiceManager choiceManager;

        public event EventHandler<ChoiceMono> OnNewChoiceAdded;

        private int _pickedCardsAmount;


        private void Awake()
        {
            this._previousChoices = new List<Choice>();
            this._currentChoices = new List<ChoiceMono>();

            if (ChoiceManager.choiceManager == null)
            {
                ChoiceManager.choiceManager = this;
            }
            else
            {
                Destroy(this);
            }

        }

        /// <summary>
        /// Returns false from the moment a generation coroutine starts until generateNewChoiceDelay
        /// seconds after its cards have spawned.
        /// </summary>
        public bool CanGenerateNewChoice()
        {
            return !this._generateChoiceDelayRunning;
        }

        /// <summary>
        /// Subscribed on each spawned card. It removes the finished card before SkipChoices, so
        /// that card is not sent StartDestroyCard. It then counts the pick for unlock gates and
        /// refills a full hand.
        /// </summary>
        private void OnChoiceCompleted(object sender, ChoiceMono.ChoiceRunEventArgs e)
        {
            _currentChoices.Remove((ChoiceMono)sender);
            this._pickedCardsAmount++;
            SkipChoices();
            StartCoroutine(GenerateNewCardsWithDelay(maxCoices));
        }

        private void SkipChoices()
        {
            foreach (ChoiceMono currentChoice in this._currentChoices)
            {
                currentChoice.StartDestroyCard();
            }
            // Cleared after the loop, because removing items inside a foreach over the same list
            // would throw.
            this._currentChoices.Clear();
        }

        private void Start()
        {
            _manager = GameManager.GameManagerInstance;

            StartCoroutine(GenerateNewCardsWithDelay(maxCoices));
        }


        private IEnumerator GenerateNewCardsWithDelay(float amount)
        {
            this._generateChoiceDelayRunning = true;
            // Waits one frame before spawning. The flag clears only after the delay that follows
            // the spawn.
            yield return 0;

            for (var i = 0; i < amount; i++)
            {
                GenerateChoice();
            }

            yield return new WaitForSeconds(this.generateNewChoiceDelay);
            this._generateChoiceDelayRunning = false;
        }

        private void GenerateChoice()
        {
            var nextChoice = GetNextChoice();
            var createdChoiceMono = _manager.uiManager.CreateAndSpawnChoiceObject(nextChoice);

            // When the UI manager returns null the card is skipped, so the hand can hold fewer
            // than maxCoices cards.
            if (createdChoiceMono == null)
            {
                // Pool empty is currently not enough.
                return;
            }

            this._currentChoices.Add(createdChoiceMono);

            createdChoiceMono.OnChoiceCompleted += OnChoiceCompleted;
            OnNewChoiceAdded?.Invoke(this, createdChoiceMono);

        }

        private Choice GetNextChoice()
        {
            // Makes up to 10 random draws. A draw is accepted only if it is not in
            // _previousChoices, not in the current hand by reference, and unlocked. Accepted cards
            // are recorded in the history.
            for (var i = 0; i < 10; i++)
            {
                var randomChoice = choices[UnityEngine.Random.Range(0, choices.Count)];
                if (!this._previousChoices.Contains(randomChoice) && !CurrentContainsChoice(randomChoice) && randomChoice.onlyShowAfterPickedChoices <= _pickedCardsAmount)
                {
                    this._previousChoices.Add(randomChoice);
                    return randomChoice;
                }
            }

            // If all else fails, lower the previous card count by x and return.
            PartiallyClearChoices();

            // Fallback ignores all three filters, so a duplicate of a card in hand or a locked
            // card can appear here. Range with int bounds excludes choices.Count.
            var rndCard = choices[UnityEngine.Random.Range(0, choices.Count)];
            this._previousChoices.Add(rndCard);

            return rndCard;
        }

        private bool CurrentContainsChoice(Choice randomChoice)
        {
            foreach (var currentCard in this._currentChoices)
            {
                if (currentCard.choice == randomChoice)
                {
                    return true;
                }
            }
            return false;

        }

        /// <summary>
        /// Removes indices from Count-5 down to 1, keeping index 0 and the last four entries. With
        /// 12 entries it removes indices 7..1 and leaves 5. With 5 or fewer entries nothing is
        /// removed.
        /// </summary>
        private void PartiallyClearChoices()
        {
            for (var i = this._previousChoices.Count - 5; i > 0; i--)
            {
                this._previousChoices.RemoveAt(i);
            }
        }


        /// <summary>
        /// Destroys the hand and charges skipChoicePrice through the Wealth setter, which fires
        /// events and checks end conditions. It then spawns a new hand without checking
        /// CanGenerateNewChoice.
        /// </summary>
        public void SkipAllChoices()
        {
            SkipChoices();
            _manager.Wealth -= skipChoicePrice;
            StartCoroutine(GenerateNewCardsWithDelay(maxCoices));
        }

    }
}
