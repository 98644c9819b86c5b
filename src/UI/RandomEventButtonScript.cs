using UnityEngine;
using TMPro;
using Core;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// to be consistency accross the repo i call the popup button canvas random event :)
    /// basically this script handles the button accept popup interactions
    /// </summary>
    public class RandomEventButtonScript : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI descriptionText;
        [SerializeField] private TextMeshProUGUI titleText;
        [SerializeField] private Button acceptButton;
        [SerializeField] private Button declineButton;

        /// <summary>
        /// the event configuration of which popup is shown
        /// </summary>
        private RandomEvent _randomEvent;
        /// <summary>
        /// Must be set before Start runs, because UpdateUI reads it there without a null check.
        /// </summary>
        public RandomEvent RandomEvent
        {
            set => _randomEvent = value;
        }

        private void Start()
        {
            UpdateUI();
        }

        private void UpdateUI()
        {
            descriptionText.text = _randomEvent.eventDescription;
            titleText.text = _randomEvent.eventTitle;
            acceptButton.GetComponentInChildren<TextMeshProUGUI>().text = _randomEvent.yesButtonText;

            // Only ChoiceYesNo events offer a decline button; for Okay events it is hidden, so only
            // accept can be pressed.
            if (_randomEvent.eventType == RandomEventType.ChoiceYesNo)
            {
                declineButton.GetComponentInChildren<TextMeshProUGUI>().text = _randomEvent.declineButtonText;
            }
            else
            {
                declineButton.gameObject.SetActive(false);
            }
        }

        public void YesButtonInvoke()
        {
            Complete(true);
        }

        public void NoButtonInvoke()
        {
            Complete(false);
        }
        private void Complete(bool yes)
        {
            // Raised before the event's own completion, so UIManager locks the buttons and resets
            // the time scale before the outcome applies.
            GameManager.GameManagerInstance.uiManager.EventCompleted?.Invoke(this,null);
            _randomEvent.CompleteEvent(yes);
        }
    }
}
