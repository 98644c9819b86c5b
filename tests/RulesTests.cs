/*
 * Checks the rules underneath play: how a Choice turns a win or loss into money, how sector stats
 * sum into moral, how pop-up outcomes handle percents at zero wealth, which cards the draw may
 * return, and when a sector event becomes eligible. Most tests start the game scene, then set
 * private fields through Set or reflection to put a manager into an exact state before calling one
 * method.
 */
using System.Collections.Generic;
using System.Reflection;
using AYellowpaper.SerializedCollections;
using Core;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The rules that the jobs rest on.</summary>
    public class RulesTests
    {
        [Fact]
        public void WealthChangeIsFlatOrAPercentOfWealthOnWinAndLoss()
        {
            // With the percent flags off, only the flat amounts count: +250 on a win and -300 on a
            // loss.
            var choice = new Choice { wealthGainAdditive = 250, wealthRemovedOnFail = 300, wealthGainPercent = 1.5f, wealthLossPercent = 0.5f };
            Assert.Equal(250f, choice.CalculateWealthToAddOrRemove(true, 1000));
            Assert.Equal(-300f, choice.CalculateWealthToAddOrRemove(false, 1000));

            choice.onSucceedUsePercent = choice.onLooseUsePercent = true;
            // With wealth at 1000, the percent values 1.5 and 0.5 both give a change of 500,
            // positive on a win and negative on a loss.
            Assert.Equal(500f, choice.CalculateWealthToAddOrRemove(true, 1000));
            Assert.Equal(-500f, choice.CalculateWealthToAddOrRemove(false, 1000));
        }

        [Fact]
        public void MoralPinsTheRunningTotalAtTheMaximumAndGoesOn()
        {
            Engine.Reset();
            var manager = new GameObject("GameManager").AddComponent<GameManager>();
            manager._privateSectorStats = new SerializedDictionary<Sector, float>
            {
                [Sector.Health] = 900, [Sector.Happiness] = 300, [Sector.Education] = -500,
            };
            // The stats are read as a running total pinned at 1000: 900, then 1200 held to 1000,
            // then 1000 - 500 = 500.
            Assert.Equal(500f, manager.CalculateMoral());

            manager._privateSectorStats[Sector.Environment] = -2000;
            // The same total goes 500 - 2000 = -1500, which is pinned at -1000, so the lower bound
            // holds too.
            Assert.Equal(-1000f, manager.CalculateMoral());
        }

        [Fact]
        public void PopupPercentPathsChangeNothingAtZeroWealthButOkayFallsBackToFlat()
        {
            Play.Game();
            var manager = GameManager.GameManagerInstance;
            manager.Wealth = 0;
            var casino = Play.Find<RandomEventManager>().normalEvents[1].Set(("shouldUseFailPercent", true),
                ("wealthChangePercentFail", 0.5f), ("shouldUseDeclinePercent", true), ("ondeclinePercent", 0.5f),
                ("wealthChangeSuccess", 700));
            casino.successChanceYes = 0f;

            // Both the fail percent and the decline percent are half of zero wealth, so neither
            // path moves wealth.
            casino.CompleteEvent(true);
            Assert.Equal(0f, manager.Wealth);
            casino.CompleteEvent(false);
            Assert.Equal(0f, manager.Wealth);

            casino.successChanceYes = 1f;
            // No success percent is set, so a sure success adds the flat 700 even at zero wealth.
            casino.CompleteEvent(true);
            Assert.Equal(700f, manager.Wealth);
        }

        [Fact]
        public void DrawSkipsLockedCardsAndCardsAlreadyShownUntilUnlocked()
        {
            Play.Game();
            var choices = ChoiceManager.choiceManager;
            var draw = typeof(ChoiceManager).GetMethod("GetNextChoice", BindingFlags.Instance | BindingFlags.NonPublic);
            var school = choices.choices.Find(choice => choice.onlyShowAfterPickedChoices > 0);
            var hospital = choices.choices[0];
            choices.choices = new List<Choice> { school, hospital };
            // The shown-cards list and the pick count are cleared so the draw starts from a known
            // state.
            choices.Set(("_previousChoices", new List<Choice>()), ("_pickedCardsAmount", 0));

            // With no picks yet, the school card is still locked, so only the hospital can be
            // drawn.
            Assert.Same(hospital, draw.Invoke(choices, null));
            choices.Set(("_pickedCardsAmount", school.onlyShowAfterPickedChoices));
            // At exactly the unlock count the school card becomes eligible. The hospital was
            // already shown, so the school is drawn.
            Assert.Same(school, draw.Invoke(choices, null));
        }

        [Fact]
        public void SectorEventFiresOnlyPastItsMark()
        {
            Play.Game();
            var stats = GameManager.GameManagerInstance.SectorStats;
            foreach (var sectorEvent in Play.Find<RandomEventManager>().sectorEvents)
            {
                // outward is +1 for events that fire above their mark and -1 for those that fire
                // below it.
                var outward = sectorEvent.triggerSectorWhen == TriggerSectorWhen.AboveValue ? 1 : -1;
                stats[sectorEvent.sector] = sectorEvent.sectorTriggerAt;
                // Sitting exactly on the mark must not fire, so the comparison is strict. One step
                // past it fires, and one step back doesn't.
                Assert.False(sectorEvent.CanTriggerSectorEvent());
                stats[sectorEvent.sector] = sectorEvent.sectorTriggerAt + outward;
                Assert.True(sectorEvent.CanTriggerSectorEvent());
                stats[sectorEvent.sector] = sectorEvent.sectorTriggerAt - outward;
                Assert.False(sectorEvent.CanTriggerSectorEvent());
            }
        }
    }
}
