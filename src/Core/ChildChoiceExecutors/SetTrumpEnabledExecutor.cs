/*
 * When a choice runs, does the base step, then finds any MrChubManager in the scene and calls its
 * EnableTrump method.
 */
using UnityEngine;
using Core;
using UI;
using Polish;

namespace Core.ChildChoiceExecutors
{

    public class SetTrumpEnabledExecutor : ChoiceExecutor
    {
        public override void ExecuteChoice(ChoiceMono choice)
        {
            base.ExecuteChoice(choice);
            FindAnyObjectByType<MrChubManager>().EnableTrump();
        }
    }
}
