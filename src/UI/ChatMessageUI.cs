using TMPro;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// A chat message or toast; UIManager sets its message, type and color right after
    /// Instantiate, and Start shows them.
    /// </summary>
    public class ChatMessageUI : MonoBehaviour
    {
        [SerializeField] private TMP_Text messageText;

        [HideInInspector] public string message;
        [HideInInspector] public UIManager.DialogueType dialogueType;
        [HideInInspector] public Color color;

        private void Start()
        {
            messageText.text = message;
            messageText.color = color;
        }
    }
}
