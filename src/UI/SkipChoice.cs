/*
 * Button handler that forwards a click to ChoiceManager.SkipAllChoices on the shared instance.
 */
using Core;
using UnityEngine;

namespace UI
{
    public class SkipChoice : MonoBehaviour
    {
        public void SkipChoiceButton()
        {
            ChoiceManager.choiceManager.SkipAllChoices();
        }
    }
}
