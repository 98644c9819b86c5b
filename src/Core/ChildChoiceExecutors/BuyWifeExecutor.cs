using UnityEngine;
using Core;
using UI;
using TMPro;

namespace Core.ChildChoiceExecutors
{
    public class BuyWifeExecutor : ChoiceExecutor
    {
        /// <summary>
        /// Count lives on this component, so it is lost if the object is destroyed or the scene
        /// reloads.
        /// </summary>
        private float _wiveCount;

        [SerializeField] private TMP_Text _wiveText;
        // Start is called once before the first execution of Update after the MonoBehaviour is created
        void Start()
        {
            // The text stays hidden until the first purchase; a missing reference throws here.
            _wiveText.enabled = false;
        }

        public override void ExecuteChoice(ChoiceMono choice)
        {
            base.ExecuteChoice(choice);
            this._wiveCount += 1;
            this._wiveText.enabled = true;
            this._wiveText.text = "Wives: " + this._wiveCount.ToString();
        }
    }
}
