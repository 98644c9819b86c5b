using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// What the screen shows: the texts, pictures, fills, buttons and camera of the objects on
    /// screen, each under its path in the scene, and the triggers and sounds as they happen.
    /// </summary>
    public sealed class Screen
    {
        /// <summary>Boxes that show only their latest few messages, as a scrolling chat box would.</summary>
        private static readonly Dictionary<string, int> LatestFew = new Dictionary<string, int> { ["ChatBox"] = 4, ["IncomeChanges"] = 1 };

        /// <summary>
        /// Key is set only for a value's change, so Host can replace that value's line. Animator
        /// and Trigger come only with a trigger.
        /// </summary>
        public sealed record Change(object Key, string Line, Animator Animator = null, string Trigger = null);

        private Dictionary<object, (string label, string value)> _shown = new Dictionary<object, (string, string)>();
        private readonly Dictionary<object, int> _heard = new Dictionary<object, int>();
        private string _scene;
        private float _shake;

        public string Look()
        {
            // Shown and hidden states, and components without a description, are left out.
            var lines = Read().Where(entry => entry.Key is not GameObject && entry.Value.value != null)
                .Select(entry => $"{entry.Value.label}: {entry.Value.value}");
            return string.Join(Environment.NewLine, lines.Prepend($"== {SceneManager.GetActiveScene().name} =="));
        }

        /// <summary>What changed since the last call; a value's change carries its key.</summary>
        public List<Change> Changes()
        {
            var changes = new List<Change>();
            // On a scene change only the load line is given and the old snapshot is dropped. Every
            // value of the new scene then counts as new at the next call.
            if (_scene != SceneManager.GetActiveScene().name)
            {
                _scene = SceneManager.GetActiveScene().name;
                changes.Add(new Change(null, $"== scene {_scene} loaded =="));
                // The new scene is read after its Start calls, at the next frame.
                _shown = new Dictionary<object, (string, string)>();
                return changes;
            }
            var now = Read();
            foreach (var (key, (label, value)) in now)
            {
                switch (key)
                {
                    case Animator animator:
                        // Triggers are counted from the animator's full list. With 3 heard before
                        // and 5 now, triggers 3 and 4 are told.
                        changes.AddRange(Heard(animator, animator.triggers.Count).Select(i => new Change(null, $"{label}: trigger {animator.triggers[i]}", animator, animator.triggers[i])));
                        break;
                    case AudioSource source:
                        // Several plays of one source since the last call give a single line.
                        changes.AddRange(Heard(source, source.playCount).Take(1).Select(_ => new Change(null, $"{label}: sound {source.clip?.name}")));
                        break;
                    case CinemachineBasicMultiChannelPerlin noise when noise.AmplitudeGain != _shake:
                        // A shake lasts a few frames: each change is told, the pivot only by its last value.
                        _shake = noise.AmplitudeGain;
                        changes.Add(new Change(null, $"{label}: camera shake {_shake:0.##}"));
                        goto default;
                    case GameObject:
                        // An object is told only when it switches between shown and hidden. An
                        // object seen for the first time gives no line.
                        if (_shown.TryGetValue(key, out var was) && was.value != value)
                        {
                            changes.Add(new Change(null, $"{label}: {value}"));
                        }
                        break;
                    default:
                        if (value != null && (!_shown.TryGetValue(key, out var before) || before.value != value))
                        {
                            changes.Add(new Change(key, $"{label}: {value}"));
                        }
                        break;
                }
            }
            foreach (var (key, (label, _)) in _shown)
            {
                // A destroyed object compares equal to null. Only objects with no parent are told,
                // so the children removed with them add no lines.
                if (key is GameObject gone && gone == null && gone.transform.parent == null)
                {
                    changes.Add(new Change(null, $"{label}: removed"));
                }
            }
            _shown = now;
            return changes;
        }

        private IEnumerable<int> Heard(object key, int count)
        {
            var heard = _heard.GetValueOrDefault(key);
            _heard[key] = count;
            // If count falls below what was heard, Math.Max keeps the range empty.
            return Enumerable.Range(heard, Math.Max(0, count - heard));
        }

        private static Dictionary<object, (string label, string value)> Read()
        {
            var entries = new Dictionary<object, (string, string)>();
            foreach (var root in Engine.Roots.ToList())
            {
                Walk(root, "", entries);
            }
            return entries;
        }

        private static void Walk(GameObject go, string path, Dictionary<object, (string, string)> entries)
        {
            var label = path + go.name;
            entries[go] = (label, go.activeSelf ? "shown" : "hidden");
            // A hidden object's components and children are not read, so they drop out of the
            // snapshot.
            if (!go.activeSelf)
            {
                return;
            }
            foreach (var component in go.GetComponents<Component>())
            {
                entries[component] = (label, Describe(component));
            }
            var children = go.transform.ToList();
            if (LatestFew.TryGetValue(go.name, out var few))
            {
                // Only the last few children are read: 4 for ChatBox and 1 for IncomeChanges.
                children = children.TakeLast(few).ToList();
            }
            foreach (var child in children)
            {
                Walk(child.gameObject, label + "/", entries);
            }
        }

        private static string Describe(Component component) => component switch
        {
            TMP_Text text => text.enabled ? text.text + Colour(text.color) : "(hidden)",
            Image image => image.enabled ? (image.sprite?.name ?? "no picture") + (image.fillAmount < 1f ? $", fill {image.fillAmount + 0f:0.00}" /* + 0f: no minus zero */ : "") : "(hidden)",
            SpriteRenderer sprite => sprite.enabled ? "picture" + Colour(sprite.color) : "(hidden)",
            Button button => button.interactable ? "button" : "button (disabled)",
            CinemachineBasicMultiChannelPerlin noise => $"camera pivot ({noise.PivotOffset.x:0.00}, {noise.PivotOffset.y:0.00})",
            _ => null,
        };

        private static string Colour(Color color)
        {
            // White is the default colour and adds nothing to the line.
            if (color == Color.white)
            {
                return "";
            }
            // Each channel is rounded to 0–255 and written as two hex digits. For example, (0.2,
            // 0.6, 0.2) gives 51 and 153, so it prints as #339933.
            var name = color == Color.green ? "green" : color == Color.red ? "red" : color == Color.black ? "black"
                : $"#{(int)Math.Round(color.r * 255):X2}{(int)Math.Round(color.g * 255):X2}{(int)Math.Round(color.b * 255):X2}";
            return $" ({name})";
        }
    }
}
