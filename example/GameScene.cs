using System.Collections.Generic;
using System.Linq;
using AYellowpaper.SerializedCollections;
using Core;
using Core.ChildChoiceExecutors;
using PixeLadder.EasyTransition;
using Polish;
using Sound;
using TMPro;
using UI;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>The game scene, as its scene file would hold it, with its prefabs.</summary>
    public static class GameScene
    {
        /// <summary>
        /// Builds every object of the game scene. Each tuple passed to Add names a field of the
        /// added component and gives its value, so names such as maxCoices, randoMEventCanvas and
        /// _wiveText are kept exactly as written.
        /// </summary>
        public static void Build()
        {
            var canvas = Node("Canvas");
            var wealthText = Text(canvas, "Wealth");
            var wealthPerSecondText = Text(canvas, "WealthPerSecond");
            var incomeChanges = Node("IncomeChanges", canvas);
            var chatBox = Node("ChatBox", canvas);
            var toastSpawnPoint = Node("Toast", canvas);
            var slots = Node("ChoiceSlots", canvas);
            // The three slots match the maxCoices of 3 given to ChoiceManager below, so change
            // both together.
            foreach (var slot in new[] { "Slot1", "Slot2", "Slot3" })
            {
                Node(slot, slots);
            }
            // The button is named Skip because Host finds the skip command's button by that name.
            // Host then calls GetComponent<SkipChoice> on the button itself, so SkipChoice goes on
            // the button's own object. The $100 in the label repeats skipChoicePrice below.
            Button(canvas, "Skip", "Skip hand ($100)").gameObject.Add<SkipChoice>();

            var sectors = Node("Sectors", canvas);
            sectors.Add<SyncText>(("text1", Text(sectors, "Health")), ("text2", Text(sectors, "Happiness")),
                ("text3", Text(sectors, "Education")), ("text4", Text(sectors, "Environment")));

            var moral = Node("Moral", canvas);
            var positive = Node("PositiveSlider", moral).Add<Image>(("sprite", Art("halo bar")));
            var negative = Node("NegativeSlider", moral).Add<Image>(("sprite", Art("horns bar")));
            moral.Add<SliderManager>(("_positiveSlider", positive), ("_negativeSlider", negative),
                ("_posSliderFill", Node("Fill", positive.gameObject).Add<Image>(("sprite", Art("gold fill")))),
                ("_negSliderFill", Node("Fill", negative.gameObject).Add<Image>(("sprite", Art("red fill")))),
                ("_lerpSpeed", 0.1f));

            var letters = Node("Letters", canvas);
            // Each letter becomes a child text named Letter1 to Letter5. Select's index is
            // zero-based, so the first letter, at index 0, is named Letter1. The list keeps the
            // order of the texts above.
            letters.Add<LettersScript>().letters = new[]
            {
                "Dear heir, the family fortune is yours now. Spend it well.",
                "Dear heir, people are starting to talk about your choices.",
                "Dear heir, the newspapers have written about you.",
                "Dear heir, the whole country watches what you do.",
                "Dear heir, history will judge you by what comes next.",
            }.Select((letter, i) => Text(letters, $"Letter{i + 1}", letter).gameObject).ToList();

            var eventCanvas = Node("EventCanvas", canvas);
            var eventSpawnPoint = Node("SpawnPoint", eventCanvas);

            var executors = Node("Executors");
            // The wife card's executor writes to a Wives text that sits on the canvas, not under
            // Executors.
            var wives = Node("Wives", executors).Add<BuyWifeExecutor>(("_wiveText", Text(canvas, "Wives")));
            var music = Node("SecondaryMusic", executors).Add<SetSecondaryMusicExecutor>();
            var trump = Node("Trump", executors).Add<SetTrumpEnabledExecutor>();
            var portrait = Node("Portrait", executors);
            portrait.Add<SpriteRenderer>();
            var showPortrait = portrait.Add<ShowImageChoiceExecutor>();

            var managers = Node("Managers");
            // The start wealth of 10000 is the amount the title scene's how-to-play text promises.
            // All four sectors start at 0, and the sector events' thresholds are counted from
            // there. Two Hospital wins at +150 give 300, past the Health award's 200. Two Oil
            // fields at -150 give -300, past the Flood's -200.
            Node("GameManager", managers).Add<GameManager>(("wealth", 10000f), ("maximumMoral", 1000f),
                ("minWealthBeforeLoss", -50000f), ("maxWealthWinWealthly", 1000000f),
                ("_privateSectorStats", new SerializedDictionary<Sector, float>
                {
                    [Sector.Health] = 0, [Sector.Happiness] = 0, [Sector.Education] = 0, [Sector.Environment] = 0,
                }));
            Node("UIManager", managers).Add<UIManager>(("wealthText", wealthText), ("wealthPerSecondText", wealthPerSecondText),
                ("wealthPerSecondChangeSpawnPoint", incomeChanges), ("chatBoxParent", chatBox),
                ("toastSpawnPoint", toastSpawnPoint), ("choiceSpawnSlotsParent", slots),
                ("choicePrefab", CardPrefab()), ("chatMsgPrefab", MessagePrefab("ChatMessage")),
                ("toastSpawnPrefab", MessagePrefab("ToastMessage")), ("randomEventPrefab", PopupPrefab()),
                ("randoMEventCanvas", eventCanvas), ("randomEventSpawnPoint", eventSpawnPoint));
            // The deck's executors are the components made under Executors above, so a card's
            // executors act on those scene objects.
            Node("ChoiceManager", managers).Add<ChoiceManager>(("maxCoices", 3), ("generateNewChoiceDelay", 1f),
                ("skipChoicePrice", 100f)).choices = Deck(wives, music, trump, showPortrait);
            var events = Node("RandomEventManager", managers).Add<RandomEventManager>();
            events.minEventDelay = 5f;
            events.maxEventDelay = 10f;
            events.normalEvents = NormalEvents();
            events.sectorEvents = SectorEvents();
            Node("Sound", managers).Add<SoundManager>(("chaChingClip", Clip("cha-ching", 1f)),
                ("looseMoneyClip", Clip("coins falling", 1f)), ("mainMusicClip", Clip("main music", 90f)),
                ("secMusicClip", Clip("second music", 90f)), ("audioSourcePrefab", AudioSourcePrefab()));

            var chub = Node("MrChub", canvas);
            chub.Add<Animator>();
            chub.Add<MrChubManager>();

            var phone = Node("Phone", canvas);
            var light = Node("Light", phone);
            light.SetActive(false);
            phone.Add<CellphoneScreen>(("spriteRenderer", phone.Add<SpriteRenderer>(("color", Color.black))),
                ("lightOBJ", light), ("flashTime", 0.25f));

            var camera = Node("Camera");
            camera.Add<CinemachineCamera>();
            camera.Add<CinemachineBasicMultiChannelPerlin>();
            camera.Add<CinemachineShake>();
            camera.Add<CustomCamHandheldEffect>(("minX", -0.5f), ("maxX", 0.5f), ("minY", -0.5f), ("maxY", 0.5f),
                ("lerpSpeed", 1.5f), ("frequency", 1f));

            var confetti = Node("Confetti");
            confetti.Add<SpriteRenderer>();
            confetti.Add<DeleteParticles>(("timeToDestroy", 3f));
            Node("Transitioner").Add<SceneTransitioner>();
        }

        private static GameObject CardPrefab()
        {
            // Host relies on the Animator and ChoiceMono sitting on the same root object. On the
            // CardDestroy trigger it asks the animator's object for ChoiceMono.
            var card = GameObject.Prefab("Card");
            card.Add<Animator>();
            Node("Picture", card).Add<Image>();
            var title = Text(card, "Title");
            var description = Text(card, "Description");
            var pickButton = Node("PickButton", card).Add<Animator>();
            // Where these non-white colours reach a text or picture, Screen prints them as hex
            // rather than by name.
            card.Add<ChoiceMono>(("titleText", title), ("descriptionText", description), ("_buttonAnimator", pickButton),
                ("moralSprite", Art("moral card")), ("immoralSprite", Art("immoral card")), ("illegalSprite", Art("illegal card")),
                ("moralSpriteColor", new Color(0.2f, 0.6f, 0.2f)), ("immoralSpriteColor", new Color(0.9f, 0.5f, 0.1f)),
                ("illegalSpriteColor", new Color(0.6f, 0.1f, 0.6f)));
            return card;
        }

        private static GameObject MessagePrefab(string name)
        {
            var message = GameObject.Prefab(name);
            message.Add<ChatMessageUI>(("messageText", message.Add<TextMeshProUGUI>()));
            return message;
        }

        private static GameObject PopupPrefab()
        {
            var popup = GameObject.Prefab("Popup");
            // The Animator and DeleteEvent share the popup's root because, on the Exit trigger,
            // Host asks the animator's object for DeleteEvent.
            popup.Add<Animator>();
            popup.Add<DeleteEvent>();
            // Host's yes and no commands look for buttons named Accept and Decline. From them it
            // calls GetComponentInParent<RandomEventButtonScript>, so both buttons must stay under
            // this root.
            popup.Add<RandomEventButtonScript>(("titleText", Text(popup, "Title")), ("descriptionText", Text(popup, "Description")),
                ("acceptButton", Button(popup, "Accept", "")), ("declineButton", Button(popup, "Decline", "")));
            return popup;
        }

        /// <summary>
        /// With no effects passed it gives an empty list, not null.
        /// </summary>
        private static List<SectorEffect> Effects(params (Sector sector, float by)[] effects)
        {
            return effects.Select(effect => new SectorEffect { sectorToAffect = effect.sector, increaseSectorBy = effect.by }).ToList();
        }

        /// <summary>
        /// Every card gets an empty executorsOnLoss list. Executors passed after onLoss go into
        /// executorsOnSucceed.
        /// </summary>
        private static Choice Card(Choice.ChoiceType type, string title, string description, float price, float chance,
            string succeedMsg, string failMsg, List<SectorEffect> onWin, List<SectorEffect> onLoss, params ChoiceExecutor[] onSucceed)
        {
            return new Choice
            {
                choiceType = type, cardTitle = title, cardDescription = description, price = price, chanceToSucceed = chance,
                succeedMsg = succeedMsg, failMsg = failMsg, sectorEffectsOnWin = onWin, sectorEffectsOnLoss = onLoss,
                executorsOnSucceed = onSucceed.ToList(), executorsOnLoss = new List<ChoiceExecutor>(),
            };
        }

        /// <summary>Eight cards that between them use every kind of card, effect and executor.</summary>
        private static List<Choice> Deck(ChoiceExecutor wives, ChoiceExecutor music, ChoiceExecutor trump, ChoiceExecutor portrait)
        {
            var hospital = Card(Choice.ChoiceType.Moral, "Hospital", "Build a hospital for %d", 2000, 0.6f,
                "The hospital opened and earned %d", "The hospital collapsed: %d",
                Effects((Sector.Health, 150)), Effects((Sector.Health, -50)));
            hospital.wealthGainAdditive = 1500;
            hospital.wealthRemovedOnFail = 1000;

            var oil = Card(Choice.ChoiceType.Immoral, "Oil field", "Drill for oil for %d", 1000, 0.7f,
                "Oil! The field made %d", "The well ran dry: %d", Effects((Sector.Environment, -150)), Effects());
            oil.onSucceedUsePercent = true;
            oil.wealthGainPercent = 2f;
            oil.onLooseUsePercent = true;
            oil.wealthLossPercent = 0.8f;
            oil.addedWealthPerSecondOnSuccess = 100;

            var judge = Card(Choice.ChoiceType.Illegal, "Bribe", "Bribe a judge with %d", 500, 0.5f,
                "The judge ruled for you: %d", "The judge reported you: %d",
                Effects((Sector.Happiness, -100)), Effects((Sector.Happiness, -50)));
            judge.wealthGainAdditive = 8000;
            judge.wealthRemovedOnFail = 6000;

            var wife = Card(Choice.ChoiceType.Immoral, "Wife", "Buy a wife for %d", 3000, 0.9f,
                "She said yes", "She ran away with %d", Effects((Sector.Happiness, -80)), Effects(), wives);
            var orchestra = Card(Choice.ChoiceType.Moral, "Orchestra", "Hire an orchestra for %d", 800, 0.9f,
                "The orchestra plays for you", "The orchestra went on strike", Effects((Sector.Happiness, 100)), Effects(), music);
            var celebrity = Card(Choice.ChoiceType.Immoral, "Celebrity", "Invite a celebrity for %d", 1500, 0.8f,
                "The celebrity brought sponsors: %d", "The celebrity never came",
                Effects((Sector.Education, -60)), Effects(), trump);
            celebrity.wealthGainAdditive = 2500;
            var painting = Card(Choice.ChoiceType.Moral, "Portrait", "Paint your portrait for %d", 400, 1f,
                "Your portrait hangs in the hall", "The paint dried up", Effects((Sector.Education, 40)), Effects(), portrait);

            var school = Card(Choice.ChoiceType.Moral, "School", "Found a school for %d", 5000, 0.7f,
                "The school opened: %d", "Nobody enrolled: %d",
                Effects((Sector.Education, 200)), Effects((Sector.Education, -100)));
            school.onlyShowAfterPickedChoices = 3;
            school.wealthGainAdditive = 2000;
            school.addedWealthPerSecondOnSuccess = 200;

            return new List<Choice> { hospital, oil, judge, wife, orchestra, celebrity, painting, school };
        }

        /// <summary>
        /// The three effect lists are set to empty first and the fields after. A list given in
        /// fields, such as the casino's sectorEffectsOnFail, therefore replaces the empty one.
        /// Swapping the two Set calls would wipe it.
        /// </summary>
        private static T Event<T>(T randomEvent, string title, string description, string yes, params (string, object)[] fields) where T : RandomEvent
        {
            randomEvent.eventTitle = title;
            randomEvent.eventDescription = description;
            randomEvent.yesButtonText = yes;
            return randomEvent.Set(("sectorEffectsOnSuccess", Effects()), ("sectorEffectsOnFail", Effects()),
                ("sectorEffectsOnDecline", Effects())).Set(fields);
        }

        private static List<RandomEvent> NormalEvents()
        {
            var refund = Event(new RandomEvent(), "Tax refund", "The tax office made a mistake in your favour.", "Okay",
                ("wealthChangeSuccess", 2000), ("okayMsg", "The tax office paid you %d"));
            var casino = Event(new RandomEvent { eventType = RandomEventType.ChoiceYesNo, successChanceYes = 0.5f, declineButtonText = "Leave" },
                "Casino night", "Try your luck at the tables?", "Gamble",
                ("shouldUsePercent", true), ("wealthChangePercentSuccess", 1.5f), ("okayMsg", "You won %d at the casino"),
                ("wealthRemoveFail", 3000), ("failedMsg", "The casino took %d"), ("sectorEffectsOnFail", Effects((Sector.Happiness, -50))),
                ("wealthToRemoveOnDecline", 200f), ("declineMsgTitle", "You left and tipped the croupier %d"));
            return new List<RandomEvent> { refund, casino };
        }

        private static List<SectorEvent> SectorEvents()
        {
            // Thresholds of 200 and -200 apply to the sector values that GameManager starts at 0.
            var award = Event(new SectorEvent { sector = Sector.Health, triggerSectorWhen = TriggerSectorWhen.AboveValue, sectorTriggerAt = 200 },
                "Health award", "The health ministry honours your hospitals.", "Thank you",
                ("wealthChangeSuccess", 5000), ("okayMsg", "The ministry granted you %d"));
            var flood = Event(new SectorEvent { sector = Sector.Environment, triggerSectorWhen = TriggerSectorWhen.BelowValue, sectorTriggerAt = -200 },
                "Flood", "The polluted river burst its banks.", "Pay up",
                ("wealthChangeSuccess", -4000), ("okayMsg", "The flood cost you %d"));
            return new List<SectorEvent> { award, flood };
        }
    }
}
