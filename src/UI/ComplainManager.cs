using Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// responsible for handling the lose screen
    /// allowing the user to read the complain message from
    /// exaggerated source
    /// </summary>
    public class ComplainManager : MonoBehaviour
    {
        /// <summary>
        /// The lose screen text and signature are set in the inspector and copied into the UI once
        /// on start.
        /// </summary>
        [SerializeField] private string title;
        [SerializeField] [TextArea] private string description;
        [SerializeField] private Sprite icon;

        [SerializeField] private TextMeshProUGUI titleElement;
        [SerializeField] private TextMeshProUGUI descriptionElement;
        [SerializeField] private Image signatureElement;
        
        private void Start()
        {
            titleElement.text = title;
            descriptionElement.text = description;
            signatureElement.sprite = icon;
        }
    }
}
