/*
 * Drives one choice card: Start fills its sprite, text and text colour from the assigned Choice
 * and its type, and a button press resolves the choice. ButtonInvoke_Choice leads to InvokeChoice,
 * which asks ChoiceManager whether a choice may run, rolls against chanceToSucceed and hands the
 * outcome to RunEffect. RunEffect applies sector effects, wealth, a toast, wealth per second and
 * executors. InvokeTriggered then starts the destroy animation and raises OnChoiceCompleted. The
 * public isBeingDestroyed flag tells UIManager that the card's slot may be reused.
 */
using System;
using System.Collections.Generic;
using Core;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// This class is responsible for the functionality which is applied
    /// to a choice prefab implementation
    /// </summary>
    public class ChoiceMono : MonoBehaviour
    {
        #region private

        [SerializeField] private TextMeshProUGUI descriptionText, titleText;
        
        /// <summary>
        /// holds the information about one of the choices
        /// (title ,description , wealth worth, Sprite etc..)
        /// </summary>
        [HideInInspector]public Choice choice;

        #endregion

        private Animator _choiceAnimator;

        [SerializeField] private Animator _buttonAnimator;

        [SerializeField] private Sprite moralSprite, immoralSprite, illegalSprite;

        [FormerlySerializedAs("normalSpriteColor")] [SerializeField] private Color moralSpriteColor, immoralSpriteColor, illegalSpriteColor;
        private Image _image;

        /// <summary>
        /// Set by StartDestroyCard, DestroyCard and OnDestroy; once true, UIManager's slot search
        /// treats this card's slot as free.
        /// </summary>
        [HideInInspector] public bool isBeingDestroyed;

        public EventHandler<ChoiceRunEventArgs> OnChoiceCompleted;

        private void OnDestroy()
        {
            isBeingDestroyed = true;
        }

        private void Start()
        {
            _choiceAnimator = GetComponent<Animator>();
            _image = GetComponentInChildren<Image>();
            // Relies on choice being assigned before the first frame, as UIManager does right
            // after instantiating the prefab.
            _image.sprite = GetSpriteForMoral(choice.choiceType);
            descriptionText.text = WealthUtils.ReplaceWealthString(choice.cardDescription,choice.price);
            titleText.color = descriptionText.color = GetColorForMoral(choice.choiceType);
            titleText.text = WealthUtils.ReplaceWealthString(choice.cardTitle,choice.price);
        }
        

        private Sprite GetSpriteForMoral(Choice.ChoiceType choiceChoiceType)
        {
            switch (choiceChoiceType)
            {
                case Choice.ChoiceType.Moral:
                    return moralSprite;
                case Choice.ChoiceType.Illegal:
                    return illegalSprite;
                case Choice.ChoiceType.Immoral:
                    return immoralSprite;
                default:
                    // A choice type outside the three handled values throws here and stops the
                    // rest of Start.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private Color GetColorForMoral(Choice.ChoiceType choiceChoiceType)
        {
            switch (choiceChoiceType)
            {
                case Choice.ChoiceType.Moral:
                    return moralSpriteColor;
                case Choice.ChoiceType.Illegal:
                    return illegalSpriteColor;
                case Choice.ChoiceType.Immoral:
                    return immoralSpriteColor;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Invokes OnChoiceCompleted but used in prefab that has animations
        /// </summary>
        public void ButtonInvoke_Choice()
        {
            // The returned event args are discarded; listeners get them through OnChoiceCompleted.
            InvokeChoice();
            
        }
        /// <summary>
        /// Core functionality which determines the outcome of the choice event
        /// calcs the outcome and also if choice could be executed
        /// </summary>
        /// <returns>returns what happened alongside wealth added/lost</returns>
        private ChoiceRunEventArgs InvokeChoice()
        {
            if (ChoiceManager.choiceManager.CanGenerateNewChoice() == false)
            {
                // When refused, nothing is applied and the card stays in place.
                return null;
            }

            var randomValue = UnityEngine.Random.Range(0f, 1f);
            
            // Succeeds when the roll is below chanceToSucceed: with 0.7, a roll of 0.42 wins and
            // 0.85 loses.
            return RunEffect(randomValue < choice.chanceToSucceed);
        }

        public void DestroyCard()
        {
            isBeingDestroyed = true;
            Destroy(gameObject);
        }

        private GameManager _manager => GameManager.GameManagerInstance;
        private UIManager UIManager => _manager.uiManager;

        /// <summary>
        /// runs all orders and executes executors
        /// </summary>
        /// <param name="hasWon">determines if choice was successfully completed</param>
        private ChoiceRunEventArgs RunEffect(bool hasWon)
        {
            // Sector effects run first, before the wealth amount is calculated from the current
            // Wealth.
            _manager.RunSectorEffects(hasWon ? choice.sectorEffectsOnWin : choice.sectorEffectsOnLoss);

            var wealthToAdd = choice.CalculateWealthToAddOrRemove(hasWon, _manager.Wealth);
            
            
            // The price is charged on win and loss alike: a wealthToAdd of 50 with price 20 raises
            // Wealth by 30.
            _manager.Wealth += wealthToAdd - choice.price;


            var args = new ChoiceRunEventArgs(hasWon, wealthToAdd);

            // The toast shows wealthToAdd, not the net change after the price.
            _manager.uiManager.ShowToast(WealthUtils.ReplaceWealthString(hasWon ? choice.succeedMsg : choice.failMsg, wealthToAdd));

            if (hasWon)
            {
                _manager.WealthPerSecond += choice.addedWealthPerSecondOnSuccess;
            }
            
            ExecuteExecutors(hasWon ? choice.executorsOnSucceed : choice.executorsOnLoss);
            
            InvokeTriggered(args);
            return args;
        }

        private void ExecuteExecutors(List<ChoiceExecutor> executors)
        {
            foreach (var choiceExecutor in executors)
            {
                // Empty entries in the executor list are skipped.
                if(choiceExecutor == null) continue;
               choiceExecutor.ExecuteChoice(this);
            }
        }

        private void InvokeTriggered(ChoiceRunEventArgs args)
        {
            // The card is marked as being destroyed before listeners run, so a handler that spawns
            // a new card can reuse this card's slot.
            StartDestroyCard();
            OnChoiceCompleted?.Invoke(this, args);
        }

        public void StartDestroyCard()
        {
            _choiceAnimator.SetTrigger("CardDestroy");
            isBeingDestroyed = true;
        }
        
        public class ChoiceRunEventArgs : EventArgs
        {
            public bool HasWon;
            /// <summary>
            /// Wealth gained or lost by the choice itself, before the price is deducted.
            /// </summary>
            public float WealthToAdd;
            
            public ChoiceRunEventArgs(bool hasWon, float wealthToAdd)
            {
                HasWon = hasWon;
                WealthToAdd = wealthToAdd;
            }
        }

        /// <summary>
        /// Turns off only the button's Animator; the card's own Animator, used for the destroy
        /// trigger, is separate.
        /// </summary>
        public void DissableAnimator()
        {
            _buttonAnimator.enabled = false;
        }

        public void EnableAnimator()
        {
            _buttonAnimator.enabled = true;
        }
    }
}
