/*
 * Hides a sprite at start and shows it once the choice executes. The sprite comes from the
 * inspector field or, if that is unset, from a SpriteRenderer on the same object.
 */
using System.Runtime.CompilerServices;
using AYellowpaper.SerializedCollections;
using UnityEngine;
using Unity.VisualScripting;
using Core;
using UI;

namespace Core.ChildChoiceExecutors
{
    public class ShowImageChoiceExecutor : ChoiceExecutor
    {
        [InspectorLabel("If null it automatically gets image from gameobject")]
        public SpriteRenderer image;

        void Start()
        {
            SetImageEnabled(false);
        }

        public override void ExecuteChoice(ChoiceMono choice)
        {
            base.ExecuteChoice(choice);
            SetImageEnabled(true);
        }


        private void SetImageEnabled(bool enabled)
        {
            // The lookup happens lazily on the first call, so a sprite assigned in the inspector
            // always takes precedence.
            if (image == null)
            {
                image = GetComponent<SpriteRenderer>();
            }
            image.enabled = enabled;

        }
    }
}
