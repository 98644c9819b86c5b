using PixeLadder.EasyTransition;
using PixeLadder.EasyTransition.Effects;
using Sound;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>The title and ending scenes, as their scene files would hold them.</summary>
    public static class Scenes
    {
        /// <summary>
        /// Host loads Title first. Game is the scene that the title's Play and the endings' Retry
        /// load, and the Menu button goes back to Title.
        /// </summary>
        public static void Register()
        {
            SceneManager.RegisterScene("Title", Title);
            SceneManager.RegisterScene("Game", GameScene.Build);
            SceneManager.RegisterScene("PrisonEnding", () => Ending("Letter from the State Prosecutor",
                "Your debts have grown past anything you could ever pay back. The court has seized what was left, and you will spend the next years in a cell.",
                "prosecutor's seal"));
            SceneManager.RegisterScene("WealthEnding", () => Ending("Complaint from the People",
                "You are richer than anyone in the land, but the hospitals are empty, the schools closed and the rivers black. Nobody will remember you kindly.",
                "citizens' signatures"));
            SceneManager.RegisterScene("HeroEnding", () => Ending("Thank-you Letter from the Mayor",
                "You made a fortune and the city is better for it: healthier, happier, wiser and greener. They are naming a square after you.",
                "mayor's signature"));
        }

        private static void Title()
        {
            var canvas = Node("Canvas");
            // These button names are the ones Host looks up. Host reaches TitleScrene_Manager from
            // each of them with GetComponentInParent. Every title button, Close and Back included,
            // must therefore stay under Canvas, which holds the manager.
            Button(canvas, "Play", "Play");
            Button(canvas, "Credits", "Credits");
            Button(canvas, "Help", "How to play");
            Button(canvas, "Quit", "Quit");

            var howToPlay = Node("HowToPlay", canvas);
            // The $10000 here must match the wealth GameManager starts with in GameScene.
            Text(howToPlay, "Text", "You start with $10000. Pick one of three cards, or pay to skip the hand. Each pick may succeed or fail and moves your wealth and the four sectors. Get rich and stay good to become a hero.");
            Button(howToPlay, "Close", "Close");

            var credits = Node("CreditsPanel", canvas);
            credits.Add<Animator>();
            Text(credits, "Text", "Credits: thanks for playing!");
            Button(credits, "Back", "Back");

            canvas.Add<TitleScrene_Manager>(("htpPanel", howToPlay), ("sceneToLoad", "Game"),
                ("creditsAnimator", credits.GetComponent<Animator>()),
                ("clickSound", Node("Click", canvas).Add<AudioSource>(("clip", Clip("click", 0.2f)))));

            MenuSound("title music");
            Node("Transitioner").Add<SceneTransitioner>();
        }

        private static void Ending(string title, string description, string signature)
        {
            var canvas = Node("Canvas");
            canvas.Add<ComplainManager>(("title", title), ("description", description), ("icon", Art(signature)),
                ("titleElement", Text(canvas, "Title")), ("descriptionElement", Text(canvas, "Description")),
                ("signatureElement", Node("Signature", canvas).Add<Image>()));
            // Host calls GetComponent on the clicked button, so LoadScene and SceneTransition sit
            // on the buttons' own objects.
            Button(canvas, "Retry", "Retry").gameObject.Add<LoadScene>(("sceneToLoad", "Game"));
            Button(canvas, "Menu", "Main menu").gameObject.Add<SceneTransition>(("fadeEffect", new FadeEffect { name = "fade" }));

            MenuSound("ending music");
            Node("Transitioner").Add<SceneTransitioner>();
        }

        private static void MenuSound(string music)
        {
            Node("Sound").Add<SoundManager>(("isMenuScene", true), ("mainMusicClip", Clip(music, 60f)),
                ("audioSourcePrefab", AudioSourcePrefab()));
        }
    }
}
