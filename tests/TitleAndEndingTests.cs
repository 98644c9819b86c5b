/*
 * Covers the title scene's buttons, the ending scenes and returning from them. Tests start with a
 * bare Host, which opens on the title, or load an ending scene directly, then read the screen text
 * the host returns after a command or a Pass of time. The retry test checks that a second game
 * gets new manager singletons, each set again and able to run a pick.
 */
using Core;
using Example;
using Sound;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>The title scene, the endings and the start's commands.</summary>
    public class TitleAndEndingTests
    {
        [Fact]
        public void HelpShowsHowToPlayAndCloseHidesIt()
        {
            var host = new Host(1);
            Assert.Contains("Canvas/HowToPlay/Text: You start with $10000", host.Run("help"));
            Assert.Contains("Canvas/HowToPlay: hidden", host.Run("close"));
            // Once the panel is hidden its Close button is gone, so a second close reports it
            // missing.
            Assert.Equal("There is no Close button on screen.", host.Run("close"));
        }

        [Fact]
        public void CreditsAndBackTriggerTheCreditsAnimatorWithAClick()
        {
            var host = new Host(1);
            var credits = host.Run("credits");
            Assert.Contains("Canvas/CreditsPanel: trigger creditspull", credits);
            // Each credits button both triggers the panel's animator and plays a click sound.
            Assert.Contains("Canvas/Click: sound click", credits);
            Assert.Contains("Canvas/CreditsPanel: trigger creditspush", host.Run("back"));
        }

        [Fact]
        public void QuitEndsTheProgram()
        {
            var host = new Host(1);
            Assert.False(host.Quit);
            host.Run("quit");
            Assert.True(host.Quit);
        }

        [Fact]
        public void AnEndingShowsItsOwnComplaint()
        {
            var host = new Host(1);
            // The ending is loaded directly, without playing, so its complaint text must come from
            // the ending scene itself.
            SceneManager.LoadScene("WealthEnding");
            var screen = host.Pass(1f);
            Assert.Contains("Canvas/Title: Complaint from the People", screen);
            Assert.Contains("Canvas/Signature: citizens' signatures", screen);
        }

        [Fact]
        public void RetryStartsAFreshGameWhoseManagersAllWorkAgain()
        {
            var host = Play.Game();
            var firstManager = GameManager.GameManagerInstance;
            // Wealth far below the prison limit ends the game on the next update.
            firstManager.Wealth = -1000000;
            Assert.Contains("== scene PrisonEnding loaded ==", host.Pass(0.1f));

            Assert.Contains("== scene Game loaded ==", host.Run("retry"));
            // A new GameManager instance proves that the retry rebuilt the scene rather than
            // reused the old objects.
            Assert.NotSame(firstManager, GameManager.GameManagerInstance);
            Assert.Equal(10000f, GameManager.GameManagerInstance.Wealth);
            Assert.True(GameManager.GameManagerInstance.uiManager != null);
            Assert.True(ChoiceManager.choiceManager != null && SoundManager.soundMInstance != null);

            // A full pick, down to the toast, the card removal and a wealth change, shows that the
            // new managers really do the work.
            var pick = host.Run("pick 1");
            Assert.Contains("Canvas/Toast/ToastMessage(Clone): ", pick);
            Assert.Contains("Card(Clone): trigger CardDestroy", pick);
            Assert.NotEqual(10000f, GameManager.GameManagerInstance.Wealth);
        }

        [Fact]
        public void MenuReturnsToTheTitle()
        {
            var host = new Host(1);
            SceneManager.LoadScene("HeroEnding");
            // A short Pass lets the ending scene finish loading before the menu command looks for
            // its button.
            host.Pass(0.1f);
            Assert.Contains("== scene Title loaded ==", host.Run("menu"));
            Assert.Contains("Canvas/Play: button", host.Look());
        }
    }
}
