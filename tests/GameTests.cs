/*
 * Drives the game scene through a text host: each test starts a game with Play.Game, sends
 * commands such as pick, skip, yes, no and wait through Host.Run, and checks the returned screen
 * text or the GameManager's values. Cards on the table are read back as ChoiceMono objects.
 * Several tests first set a card's success chance or an event's success chance to 0 or 1, so the
 * outcome doesn't depend on the seed. Pop-ups are opened by queueing a RandomEvent and dealing
 * again with skip, and timed rules are checked by advancing the host with wait or Pass.
 */
using System.Linq;
using Core;
using Example;
using UI;
using Unity.Cinemachine;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The in-game jobs, driven through the example's game scene.</summary>
    public class GameTests
    {
        [Fact]
        public void HandShowsThreeCardsWithTitlePriceAndColourByType()
        {
            var host = Play.Game();
            var hand = Play.Hand();
            // The opening deal must hold three cards backed by three different Choice objects, so
            // no card repeats within a hand.
            Assert.Equal(3, hand.Length);
            Assert.Equal(3, hand.Select(card => card.choice).Distinct().Count());
            var screen = host.Look();
            // The i-th card found is paired with the slot named Slot{i+1}, so the check relies on
            // the cards being found in slot order.
            foreach (var (card, slot) in hand.Select((card, i) => (card, i + 1)))
            {
                // A value of -1 means the card is available from the start rather than unlocked
                // after some number of picks.
                Assert.Equal(-1, card.choice.onlyShowAfterPickedChoices);
                // The text ends at "(#" because the colour follows as a hex code, and that code
                // depends on the card's type.
                Assert.Contains($"Slot{slot}/Card(Clone)/Title: {card.choice.cardTitle} (#", screen);
                Assert.Contains($"${card.choice.price} (#", screen);
            }
        }

        [Fact]
        public void PickResolvesTheCardThenDealsANewHand()
        {
            var host = Play.Game();
            var dealt = Play.Hand();
            // Every card gets the same sure outcome, so whichever card sits in slot 2, the pick
            // succeeds and the shown income is exactly 50.
            foreach (var card in dealt)
            {
                card.choice.chanceToSucceed = 1f;
                card.choice.addedWealthPerSecondOnSuccess = 50;
            }
            var screen = host.Run("pick 2");

            // Only the success message up to its first '%' is matched, so the match doesn't depend
            // on whatever follows a '%' in the message.
            Assert.Contains("Canvas/Toast/ToastMessage(Clone): " + dealt[1].choice.succeedMsg.Split('%')[0], screen);
            Assert.Matches(@"Canvas/ChatBox/ChatMessage\(Clone\): [+-] \| \d+ \$ \((green|red)\)", screen);
            Assert.Matches(@"Canvas/Wealth: [+-]?\d+ \(#(576E3B|E20400)\)", screen);
            Assert.Matches(@"Canvas/Sectors/\w+: \w+: -?\d+", screen);
            Assert.Contains("Canvas/Moral/", screen);
            Assert.Contains("Canvas/MrChub: trigger", screen);
            Assert.Matches("sound (cha-ching|coins falling)", screen);
            Assert.Contains("Camera: camera shake 0.5", screen);
            Assert.Contains("Canvas/Phone/Light: shown", screen);
            Assert.Contains("Canvas/WealthPerSecond: Wealth / s: 50", screen);
            // Three CardDestroy triggers mean the whole hand is cleared, not just the picked card.
            Assert.Equal(3, Regex(screen, "trigger CardDestroy"));
            // The new hand must be made of new card objects, not the old ones reused.
            Assert.Empty(Play.Hand().Intersect(dealt));
            Assert.Equal(3, Play.Hand().Length);
        }

        /// <summary>
        /// Counts non-overlapping matches. The full type name is needed because this method is
        /// itself named Regex.
        /// </summary>
        private static int Regex(string text, string pattern) => System.Text.RegularExpressions.Regex.Matches(text, pattern).Count;

        [Fact]
        public void PickDuringTheDealDelayChangesNothing()
        {
            Play.Game();
            var hand = Play.Hand();
            // The first click starts resolving a card. The second comes before any time has
            // passed, so it falls within the deal delay and must leave wealth untouched.
            hand[0].ButtonInvoke_Choice();
            var wealth = GameManager.GameManagerInstance.Wealth;
            hand[1].ButtonInvoke_Choice();
            Assert.Equal(wealth, GameManager.GameManagerInstance.Wealth);
        }

        [Fact]
        public void SkipCostsItsPriceAndDealsANewHand()
        {
            var host = Play.Game();
            var dealt = Play.Hand();
            var screen = host.Run("skip");
            // The game starts at $10000, so +9900 means the skip cost $100.
            Assert.Contains("Canvas/Wealth: +9900", screen);
            Assert.Equal(3, Play.Hand().Length);
            Assert.Empty(Play.Hand().Intersect(dealt));
        }

        /// <summary>Queues the event as its manager does; it opens at the next deal.</summary>
        private static string OpenPopup(Host host, RandomEvent randomEvent)
        {
            // StartEvent only queues the event. The skip's new deal is what opens it, and a time
            // scale of 0 confirms the game is paused.
            randomEvent.StartEvent();
            var screen = host.Run("skip");
            Assert.Equal(0f, Time.timeScale);
            return screen;
        }

        [Fact]
        public void OkayPopupPausesTimeUntilAnsweredAndHidesDecline()
        {
            var host = Play.Game();
            // Income is set so that, if time were running, the six-second wait would change
            // wealth.
            GameManager.GameManagerInstance.WealthPerSecond = 100;
            var refund = Play.Find<RandomEventManager>().normalEvents[0];
            Assert.Contains("Popup(Clone)/Title: Tax refund", OpenPopup(host, refund));
            var paused = GameManager.GameManagerInstance.Wealth;
            host.Run("wait 6");
            Assert.Equal(paused, GameManager.GameManagerInstance.Wealth);
            // An okay-type event has only an accept button, so the no command finds nothing to
            // press.
            Assert.Equal("There is no Decline button on screen.", host.Run("no"));

            var screen = host.Run("yes");
            Assert.Contains("The tax office paid you $2000", screen);
            Assert.Contains("Popup(Clone): trigger Exit", screen);
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(Play.Find<RandomEventButtonScript>());
        }

        [Fact]
        public void YesNoPopupShowsDeclineAndEachAnswerAppliesItsOutcome()
        {
            var host = Play.Game();
            var casino = Play.Find<RandomEventManager>().normalEvents[1];
            Assert.Contains("Popup(Clone)/Decline/Label: Leave", OpenPopup(host, casino));
            var wealth = GameManager.GameManagerInstance.Wealth;
            // Declining the casino costs a flat $200.
            Assert.Contains("You left and tipped the croupier $200", host.Run("no"));
            Assert.Equal(wealth - 200, GameManager.GameManagerInstance.Wealth);

            // The second pop-up takes the Exit trigger and closes too.
            casino.successChanceYes = 1f;
            OpenPopup(host, casino);
            wealth = GameManager.GameManagerInstance.Wealth;
            // Wealth is read just before answering, so the expected win is half of the wealth at
            // that moment.
            Assert.Contains($"You won ${wealth * 0.5f} at the casino", host.Run("yes"));
            Assert.Null(Play.Find<RandomEventButtonScript>());

            casino.successChanceYes = 0f;
            OpenPopup(host, casino);
            // With a sure failure, the casino takes a fixed sum and also lowers happiness.
            Assert.Contains("The casino took $-3000", host.Run("yes"));
            Assert.Contains("Happiness: -50", host.Look());
        }

        [Fact]
        public void IncomePerSecondArrivesEveryThreeSeconds()
        {
            var host = Play.Game();
            host.Run("wait 2");
            // The income rate is set two seconds in. The assertion then expects exactly one
            // payment of 100 × 3 = 300 within the next three-second wait.
            GameManager.GameManagerInstance.WealthPerSecond = 100;
            var wealth = GameManager.GameManagerInstance.Wealth;
            host.Run("wait 3");
            Assert.Equal(wealth + 300, GameManager.GameManagerInstance.Wealth);
        }

        [Fact]
        public void SecondLetterShowsOnceMoreThanFiveCardsWereDealt()
        {
            var host = Play.Game();
            // A fresh game has dealt three cards. The skip deals three more, making six, which
            // passes five.
            Assert.DoesNotContain("Letter2", host.Look());
            Assert.Contains("Canvas/Letters/Letter2: shown", host.Run("skip"));
        }

        [Fact]
        public void ExecutorsShowTheirEffectsWhenTheCardSucceeds()
        {
            var host = Play.Game();
            // Only active executors are collected. Every one of them is attached to the card's
            // success list, so one pick runs them all.
            var executors = UnityEngine.Object.FindObjectsByType<ChoiceExecutor>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).ToList();
            string PickWithEveryExecutor()
            {
                var card = Play.Hand()[0];
                card.choice.chanceToSucceed = 1f;
                card.choice.executorsOnSucceed = executors;
                return host.Run("pick 1");
            }

            var screen = PickWithEveryExecutor();
            Assert.Contains("Canvas/Wives: Wives: 1", screen);
            Assert.Contains("sound second music", screen);
            Assert.Contains("Canvas/MrChub: trigger trumpChub", screen);
            Assert.Contains("Executors/Portrait: picture", screen);

            // A second pick replays the music executor. Exactly one looping source may still be
            // playing afterwards, so the music doesn't stack.
            Assert.Contains("sound second music", PickWithEveryExecutor());
            var music = UnityEngine.Object.FindObjectsByType<AudioSource>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).Where(source => source.loop && source.isPlaying);
            Assert.Single(music);
        }

        [Fact]
        public void ParticlesGoAwayAfterTheirTime()
        {
            var host = Play.Game();
            // Confetti is on screen when the game starts and must be gone, with its
            // DeleteParticles object, within two seconds.
            Assert.Contains("Confetti: picture", host.Look());
            Assert.Contains("Confetti: removed", host.Run("wait 2"));
            Assert.Null(Play.Find<DeleteParticles>());
        }

        [Fact]
        public void HandheldCameraEasesTowardItsTargetAtLerpSpeed()
        {
            var host = Play.Game();
            var handheld = Play.Find<CustomCamHandheldEffect>();
            var noise = Play.Find<CinemachineBasicMultiChannelPerlin>();
            var lerpSpeed = Play.Get<float>(handheld, "lerpSpeed");
            // The next frame picks a new target.
            handheld.Set(("count", Play.Get<float>(handheld, "frequency")));
            var before = noise.PivotOffset.x;
            host.Pass(Host.FrameStep);
            var target = Play.Get<float>(handheld, "rndX");
            // One frame of easing moves the offset by lerpSpeed × step of the gap to the target,
            // compared to four decimals. For example, from 0 toward 1 with lerpSpeed 2 and a step
            // of 0.02, x becomes 0.04.
            Assert.Equal(before + (target - before) * lerpSpeed * Host.FrameStep, noise.PivotOffset.x, 4);
        }

        [Theory]
        [InlineData(-60000f, 0f, "PrisonEnding")]
        [InlineData(2000000f, -100f, "WealthEnding")]
        [InlineData(2000000f, 0f, "HeroEnding")]
        public void CrossingALimitLoadsItsEnding(float wealth, float health, string ending)
        {
            var host = Play.Game();
            // Health is set before wealth, so both values are in place when the limit check runs.
            // Below -60000 leads to prison. Above 2000000, health -100 leads to the wealth ending
            // and health 0 to the hero ending.
            GameManager.GameManagerInstance._privateSectorStats[Sector.Health] = health;
            GameManager.GameManagerInstance.Wealth = wealth;
            Assert.Contains($"== scene {ending} loaded ==", host.Pass(0.1f));
        }

        [Fact]
        public void IncomeCrossingALimitLoadsItsEnding()
        {
            var host = Play.Game();
            // At 1000000 per second, the payment made within 3.1 seconds takes wealth from 10000
            // to well past the 2000000 limit, with health at its default.
            GameManager.GameManagerInstance.WealthPerSecond = 1000000;
            Assert.Contains("== scene HeroEnding loaded ==", host.Pass(3.1f));
        }
    }
}
