/*
 * Serializable data for one choice card: price, type, text, a pick-count gate, success chance, and
 * the wealth, per-second, sector-effect and executor outcomes for success and loss.
 * CalculateWealthToAddOrRemove turns the win or loss settings into a signed wealth delta relative
 * to current wealth.
 */
using UI;
using UnityEngine;
using System;
using System.Collections.Generic;
using Unity.VisualScripting;
using AYellowpaper.SerializedCollections;

namespace Core
{
    [Serializable]
    public class Choice
    {
        [InspectorLabel("The choice card's price"), SerializeField]
        public float price = 0;

        [SerializeField]
        public ChoiceType choiceType = ChoiceType.Moral;

        [SerializeField]
        public List<SectorEffect> sectorEffectsOnWin;

        [SerializeField]
        public List<SectorEffect> sectorEffectsOnLoss;

        public enum ChoiceType
        {
            Moral, Illegal, Immoral
        }

        [Header("Choice Details")]
        [SerializeField] public string cardTitle = "This choice does something";
        [SerializeField] public string cardDescription = "E.g buy a mountain for %d";

        /// <summary>
        /// ChoiceManager only offers the card once this value is at most the number of picked
        /// cards, so -1 and 0 both pass from the start.
        /// </summary>
        [SerializeField, InspectorLabel("Only show the card after the user has picked X cards. -1 to disable")] 
        public int onlyShowAfterPickedChoices = -1;

        [Header("Effects")]
        public string succeedMsg = "You bought a hospital!"; 
        public string failMsg = "Looks like the hospital collapsed /;";
        
        [SerializeField, Range(0, 1)]
        public float chanceToSucceed = 0.5f;

        [Header("On Succeed"), InspectorLabel("If true, the Gain  fields will be used, otherwise GainAdditive "), SerializeField]
        public bool onSucceedUsePercent;

        [SerializeField]
        public List<ChoiceExecutor> executorsOnSucceed;


        [Range(0, 999999), Header("On Success"), Tooltip("How much wealth will be removed on success")]
        public float wealthGainAdditive; 
        /// <summary>
        /// Used as a multiplier on current wealth: 1.5 on 1000 gives 1500, a gain of 500, and 1
        /// means no change.
        /// </summary>
        [Range(1, 5), Tooltip("Gained Wealth in Percent of current wealth. 0.5 will decrease Wealth by 50%")]
        public float wealthGainPercent;

        [Header("Per seconds")]
        public float addedWealthPerSecondOnSuccess;

        /******* ON LOSS *******/
        [Header("On Loss"), InspectorLabel("If true, the Loss Percent fields will be used, otherwise Removed"), SerializeField]
        public bool onLooseUsePercent;

        [SerializeField]
        public List<ChoiceExecutor> executorsOnLoss;



        // If onLooseUsePercent is false
        [Range(0, 999999), Tooltip("How much wealth will be removed on fail")]
        public float wealthRemovedOnFail;

        /// <summary>
        /// Also a multiplier: 0.5 on 1000 wealth leaves 500, so the returned delta is -500.
        /// </summary>
        [Range(0.1f, 1), Tooltip("Loss Wealth in Percent of current wealth. 0.5 will decrease Wealth by 50%")]
        public float wealthLossPercent;



        /// <summary>
        /// Returns a delta for the caller to add, not a new wealth. Percent modes compute
        /// currentWealth * factor - currentWealth, so a win with factor 2 on 300 wealth returns
        /// 300. Flat modes return +wealthGainAdditive or -wealthRemovedOnFail.
        /// </summary>
        public float CalculateWealthToAddOrRemove(bool hasWon, float currentWealth)
        {
            var wealthToChange = 0f;
            if (hasWon)
            {
                if (onSucceedUsePercent)
                {
                    // With negative wealth the sign flips: -1000 with factor 2 gives -2000 -
                    // (-1000) = -1000.
                    wealthToChange = (currentWealth * wealthGainPercent) - currentWealth;
                }
                else
                {
                    wealthToChange += wealthGainAdditive;
                }
            }
            else
            {
                if (onLooseUsePercent)
                {
                    wealthToChange = (currentWealth * wealthLossPercent) - currentWealth;
                }
                else
                {
                    wealthToChange -= wealthRemovedOnFail;
                }

            }
            return wealthToChange;


        }
    }
}
