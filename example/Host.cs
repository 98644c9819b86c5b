using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The host's part of Unity: registers the scenes, runs the frames, turns typed commands into
    /// the buttons' clicks, does the calls of the animation events and reports what changed.
    /// </summary>
    public sealed class Host
    {
        /// <summary>
        /// At 1/30 s a frame, the 2 s that each command lets pass comes to 60 frames.
        /// </summary>
        public const float FrameStep = 1f / 30f;
        public const string Help = "Commands: play, credits, back, help, close (title); pick N, skip, yes, no (game); " +
                                   "retry, menu (endings); wait S, look, quit (anywhere).";

        /// <summary>Each command's button, by its name in the scene, and what its click calls.</summary>
        private static readonly Dictionary<string, (string button, Action<Button> click)> Buttons = new Dictionary<string, (string, Action<Button>)>
        {
            // Each button name must match a node built in Scenes or GameScene. The title commands
            // reach TitleScrene_Manager through GetComponentInParent. The skip, retry and menu
            // commands reach their component through the button's own object.
            ["play"] = ("Play", button => button.GetComponentInParent<TitleScrene_Manager>().StartGame()),
            ["credits"] = ("Credits", button => button.GetComponentInParent<TitleScrene_Manager>().OpenCredits()),
            ["back"] = ("Back", button => button.GetComponentInParent<TitleScrene_Manager>().CloseCredits()),
            ["help"] = ("Help", button => button.GetComponentInParent<TitleScrene_Manager>().OpenHTP()),
            ["close"] = ("Close", button => button.GetComponentInParent<TitleScrene_Manager>().CloseHTP()),
            ["quit"] = ("Quit", button => button.GetComponentInParent<TitleScrene_Manager>().QuitGame()),
            ["skip"] = ("Skip", button => button.GetComponent<SkipChoice>().SkipChoiceButton()),
            ["yes"] = ("Accept", button => button.GetComponentInParent<RandomEventButtonScript>().YesButtonInvoke()),
            ["no"] = ("Decline", button => button.GetComponentInParent<RandomEventButtonScript>().NoButtonInvoke()),
            ["retry"] = ("Retry", button => button.GetComponent<LoadScene>().LoadSceneButton()),
            ["menu"] = ("Menu", button => button.GetComponent<SceneTransition>().Transition("Title")),
        };

        private readonly Screen screen = new Screen();

        public bool Quit { get; private set; }

        /// <summary>
        /// Reset comes first so that a second Host starts with no objects and zero time. Pass(2f)
        /// lets the Title scene load and run its Start calls before the first Look.
        /// </summary>
        public Host(int? seed)
        {
            Engine.Reset();
            if (seed.HasValue)
            {
                UnityEngine.Random.InitState(seed.Value);
            }
            Scenes.Register();
            // Setting Quit stops Pass's frame loop.
            Application.quitting += () => Quit = true;
            SceneManager.LoadScene("Title");
            Pass(2f);
        }

        public string Look() => screen.Look();

        /// <summary>Runs one typed command, lets 2 s of game time pass and reports the changes.</summary>
        public string Run(string line)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return "";
            }
            var argument = words.Length > 1 ? words[1] : null;
            switch (words[0])
            {
                case "look":
                    return Look();
                case "wait":
                    // Invariant culture makes 0.5 parse the same in every locale. Negative waits
                    // are refused.
                    return float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds) && seconds >= 0
                        ? Pass(seconds)
                        : "Usage: wait S (seconds)";
                case "pick":
                    if (!int.TryParse(argument, out var number))
                    {
                        return "Usage: pick N (card N of the hand, left to right)";
                    }
                    var hand = UnityEngine.Object.FindObjectsByType<ChoiceMono>(FindObjectsInactive.Exclude, FindObjectsSortMode.None);
                    if (number < 1 || number > hand.Length)
                    {
                        return $"There is no card {number} on screen.";
                    }
                    hand[number - 1].ButtonInvoke_Choice();
                    return Pass(2f);
                // This applies only when no Quit button is shown. Otherwise quit falls through to
                // the Buttons table and clicks the title's Quit.
                case "quit" when OnScreen("Quit") == null:
                    // No quit button in this scene: the player closes the window.
                    Application.Quit();
                    return "";
            }
            if (!Buttons.TryGetValue(words[0], out var command))
            {
                return $"Unknown command: {words[0]}. {Help}";
            }
            var clicked = OnScreen(command.button);
            if (clicked == null)
            {
                return $"There is no {command.button} button on screen.";
            }
            command.click(clicked);
            return Pass(2f);
        }

        /// <summary>
        /// A button counts only when its object is active, the component is enabled and it is
        /// interactable. The first match by name wins.
        /// </summary>
        private static Button OnScreen(string name)
        {
            return UnityEngine.Object.FindObjectsByType<Button>(FindObjectsInactive.Exclude, FindObjectsSortMode.None)
                .FirstOrDefault(button => button.name == name && button.enabled && button.interactable);
        }

        /// <summary>
        /// Runs frames of 1/30 s for the given game time and reports what changed: a value by its
        /// last state, triggers, sounds and objects shown, hidden or removed each time they happen.
        /// </summary>
        public string Pass(float seconds)
        {
            var lines = new List<string>();
            // Keys are compared by reference, so each component or object has a line of its own,
            // and later changes to it overwrite that line.
            var lineOf = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
            var repeats = 1;
            // The frame count is seconds × 30, rounded: 2 s gives 60 frames and 0.01 s gives none.
            // A quit stops the loop at once.
            for (var frame = 0; frame < Math.Round(seconds / FrameStep) && !Quit; frame++)
            {
                Engine.Step(FrameStep);
                foreach (var change in screen.Changes())
                {
                    // Every change passes through here. Those without a CardDestroy or Exit
                    // trigger do nothing.
                    EndAnimation(change.Animator, change.Trigger);
                    if (change.Key != null && lineOf.TryGetValue(change.Key, out var at))
                    {
                        lines[at] = change.Line;
                    }
                    else if (change.Key == null && lines.Count > 0 && (lines[^1] == change.Line || lines[^1].StartsWith(change.Line + " (x")))
                    {
                        // The same event again: counted, not repeated.
                        lines[^1] = $"{change.Line} (x{++repeats})";
                    }
                    else
                    {
                        if (change.Key != null)
                        {
                            lineOf[change.Key] = lines.Count;
                        }
                        // A new line restarts the count, so x2 only follows a line that repeats
                        // back to back.
                        repeats = 1;
                        lines.Add(change.Line);
                    }
                }
            }
            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>The calls that the card's and the pop-up's animations make when they end.</summary>
        private static void EndAnimation(Animator animator, string trigger)
        {
            if (trigger == "CardDestroy")
            {
                animator.GetComponent<ChoiceMono>().DestroyCard();
            }
            else if (trigger == "Exit")
            {
                animator.GetComponent<DeleteEvent>().DestroyEvent();
            }
        }
    }
}
