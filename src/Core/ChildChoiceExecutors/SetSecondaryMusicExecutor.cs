/*
 * Switches the sound manager's music to its secondary track whenever a choice runs, after the base
 * executor step.
 */
using UnityEngine;
using Core;
using UI;

namespace Core.ChildChoiceExecutors
{
    public class SetSecondaryMusicExecutor : ChoiceExecutor
    {
        public override void ExecuteChoice(ChoiceMono choice)
        {
            base.ExecuteChoice(choice);
            Sound.SoundManager.soundMInstance.SetMusicToSecondary();
        }
    }
}
