/*
 * Serializable description of a popup event and the logic that resolves it. StartEvent hands the
 * event to the UI manager, and CompleteEvent takes the player's answer. Okay events apply the
 * success outcome. Yes/no events apply the decline outcome on no, and on yes roll successChanceYes
 * to pick success or fail. Each outcome computes a signed wealth delta, flat or as a multiple of
 * current wealth, applies it through GameManager.Wealth, runs its sector effects and shows a toast
 * with the amount in place of %d.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.ComTypes;
using UnityEngine;
using System;
using System.Collections.Generic;
using UI;
using Unity.VisualScripting;
using UnityEngine.Serialization;
using AYellowpaper.SerializedCollections;

namespace Core
{
    [Serializable]
    public class RandomEvent
    {
        [Header("Event Popup Info")]
        public string
            eventTitle; // will show as the title / thing that should be done like Gamble, Pay debt etc. - if the event type is Okay, the below will be the answer itself

        public string eventDescription;


        public RandomEventType eventType = RandomEventType.Okay;

        [Header("Choice")]
        [InspectorLabel("Only relevant if Dialogue Type = Choice Yes No")]
        [Range(0, 1)]
        public float successChanceYes = 0.5f;


        [Header("Success | Okay State")]
        [InspectorLabel("Should use wealth percent?"), SerializeField]
        private bool shouldUsePercent;

        /// <summary>
        /// Signed flat delta, used when percent mode is off or when current wealth is not positive.
        /// </summary>
        [InspectorLabel("Can be negative or positive"), SerializeField]
        private int wealthChangeSuccess;
        /// <summary>
        /// A multiplier on current wealth: on 2000, a value of 1.5 gives +1000 and 0.5 gives -1000.
        /// </summary>
        [InspectorLabel("Percent of health, if 0.5 = remove 50% of wealth"), Range(0.2f, 3)]
        [SerializeField]
        private float wealthChangePercentSuccess;

        [SerializeField] private string okayMsg = "Event completed, you just got %d";


        [SerializeField] private List<SectorEffect> sectorEffectsOnSuccess;


        [Header("OnFail | Section only relevant if dialogue type = ChoiceYesNo")]
        [SerializeField] private string failedMsg = "That didn't go too well.. you lost out on %d";
        [InspectorLabel("Should use wealth percent?"), SerializeField]
        private bool shouldUseFailPercent;

        /// <summary>
        /// Stored as a positive amount and subtracted, so 500 here yields a delta of -500.
        /// </summary>
        [Range(0, 99999)]
        [SerializeField] private int wealthRemoveFail;

        [InspectorLabel("Percent of health, if 0.5 = remove 50% of wealth"), Range(0, 1)]
        [SerializeField]
        private float wealthChangePercentFail;
        [SerializeField] private List<SectorEffect> sectorEffectsOnFail;


        [Range(0, 9999)]
        [SerializeField] private float wealthToRemoveOnDecline;
        /// <summary>
        /// FormerlySerializedAs lets assets saved under the listed older names load into this
        /// field.
        /// </summary>
        [FormerlySerializedAs("shouldUseFailPercent"), InspectorLabel("Should use decline wealth percent?"), SerializeField]
        private bool shouldUseDeclinePercent;
        [FormerlySerializedAs("onfailPercentFail"), FormerlySerializedAs("wealthChangePercentFail"), InspectorLabel("Percent of health, if 0.5 = remove 50% of wealth"), Range(0, 1)]
        [SerializeField]
        private float ondeclinePercent;
        [SerializeField] private List<SectorEffect> sectorEffectsOnDecline;
        [Header("OnDecline | Section only relevant if dialogue type = ChoiceYesNo")]
        [SerializeField] private string declineMsgTitle = "You declined the offer and had to pay %d.";


        [InspectorLabel("The text that will be shown if the user wants to accept the event. For example: Gamble / Bet Money / Buy etc. Also the okay text if RandomEventType is Okay")]
        public string yesButtonText = "Accept";


        [InspectorLabel("The decline Text, only visible if RandomEventType is ChoiceYesNo")]
        public string declineButtonText = "Decline";


        /// <summary>
        /// Reads the GameManager singleton on each access instead of caching it.
        /// </summary>
        private GameManager _manager
        {
            get { return GameManager.GameManagerInstance; }
        }

        public void StartEvent()
        {
            this._manager.uiManager.StartEvent(this);
        }

        public void CompleteEvent(bool choseYes)
        {
            // Any other event type leaves wealth, sectors and toasts untouched.
            switch (this.eventType)
            {
                // Yes No dialogue
                case RandomEventType.ChoiceYesNo:
                    HandleChoiceCompletion(choseYes);
                    break;
                // Ok Dialogue
                case RandomEventType.Okay:
                    CompleteEventOkaySuccessState();

                    break;
            }

        }

        private void HandleChoiceCompletion(bool choseYes)
        {
            if (!choseYes)
            {
                // Declined state
                CompleteEventDeclinedState();
                return;
            }

            // If user has success chances eg. 50 /50, This is how to calculate.
            var randomPercentage = UnityEngine.Random.Range(0f, 1f);

            // Unity's float Random.Range can return 1, so the second test makes a chance of 1
            // always succeed. With a chance of 0.3, any roll below 0.3 succeeds.
            if (randomPercentage < successChanceYes || successChanceYes >= 1f)
            {
                //Success state
                CompleteEventOkaySuccessState();
            }
            else
            {
                // Fail state
                CompleteEventFailState();
            }
        }

        /// <summary>
        /// In percent mode, wealth of 1000 with factor 0.25 gives -750, while zero or negative
        /// wealth loses nothing. The toast shows the signed delta, so the loss reads $-750.
        /// </summary>
        private void CompleteEventFailState()
        {
            var wealthToChange = 0f;
            if (shouldUseFailPercent)
            {
                if (_manager.Wealth > 0)
                {
                    wealthToChange = _manager.Wealth * wealthChangePercentFail - _manager.Wealth;
                }
                else
                {
                    wealthToChange = 0;
                }


            }
            else
            {
                wealthToChange -= wealthRemoveFail;
            }

            // Wealth is applied before the sector effects, so the setter's end check sees the
            // moral from before this event.
            _manager.Wealth += wealthToChange;

            _manager.RunSectorEffects(sectorEffectsOnFail);


            _manager.uiManager.ShowToast(WealthUtils.ReplaceWealthString(this.failedMsg, wealthToChange), UIManager.DialogueType.Info, default);


        }

        /// <summary>
        /// Uses the same delta rules as the fail state. The toast negates the delta, so a cost of
        /// 200 reads $200, and it is shown before wealth changes.
        /// </summary>
        private void CompleteEventDeclinedState()
        {
            var wealthToChange = 0f;
            if (shouldUseDeclinePercent)
            {
                if (_manager.Wealth > 0)
                {
                    wealthToChange = _manager.Wealth * this.ondeclinePercent - _manager.Wealth;
                }
                else
                {
                    wealthToChange = 0;
                }
            }
            else
            {
                wealthToChange -= wealthToRemoveOnDecline;
            }

            _manager.uiManager.ShowToast(
                WealthUtils.ReplaceWealthString(this.declineMsgTitle, -wealthToChange),
                UIManager.DialogueType.Info);

            _manager.Wealth += wealthToChange;
            _manager.RunSectorEffects(this.sectorEffectsOnDecline);

        }

        /// <summary>
        /// Percent mode applies only while wealth is positive; otherwise the flat
        /// wealthChangeSuccess is used even with percent mode on. Sector effects run before the
        /// wealth change here, the reverse of the fail state.
        /// </summary>
        private void CompleteEventOkaySuccessState()
        {
            var wealthToChange = 0f;
            if (shouldUsePercent && _manager.Wealth > 0)
            {
                wealthToChange = GameManager.GameManagerInstance.Wealth * this.wealthChangePercentSuccess -
                                 GameManager.GameManagerInstance.Wealth;
            }
            else
            {
                wealthToChange += wealthChangeSuccess;
            }



            _manager.uiManager.ShowToast(WealthUtils.ReplaceWealthString(this.okayMsg, wealthToChange),
                UIManager.DialogueType.Info);
            _manager.RunSectorEffects(sectorEffectsOnSuccess);

            GameManager.GameManagerInstance.Wealth += wealthToChange;

        }
    }
}
