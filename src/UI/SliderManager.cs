using Core;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// responsible for updating the sliders which
    /// indicate degree of morality
    /// </summary>
    public class SliderManager : MonoBehaviour
    {
        /// <summary>
        /// Sliders to swap between
        /// based on their fillAmount
        /// </summary>
        [SerializeField] private Image _positiveSlider, _negativeSlider;
        [SerializeField] private  Image _posSliderFill,_negSliderFill;

        [SerializeField] private float _lerpSpeed;
        
        /// <summary>
        /// used to determine if slider needs to be positive or negative
        /// </summary>
        private GameManager _gameManager;
        /// <summary>
        /// fill amounts for the sliders
        /// min = -max max = max
        /// </summary>
        public  float _sliderValue;

        private float lerpValue;
        
         void Start()
        {
            _gameManager = FindFirstObjectByType<GameManager>();
        }

        private void Update()
        {
            // Maps the moral value onto a fill that lerps toward _sliderValue / maximumMoral.
            // Example: max 100 and value -50 give -0.5. With a constant _lerpSpeed per frame the
            // easing depends on frame rate.
            lerpValue = Mathf.Lerp(lerpValue, (_sliderValue - _gameManager.maximumMoral) /
                _gameManager.maximumMoral + 1f,_lerpSpeed);
            

            // The sign picks which slider is visible; both fills stay within 0 to 1 only while
            // |_sliderValue| does not exceed maximumMoral.
            if (lerpValue > 0)
            {
                _negativeSlider.gameObject.SetActive(false);
                _positiveSlider.gameObject.SetActive(true);

                _posSliderFill.fillAmount = lerpValue;
            }
            else
            {
                _negativeSlider.gameObject.SetActive(true);
                _positiveSlider.gameObject.SetActive(false);
                // This is "= -lerpValue": the negative value is flipped so the fill amount stays
                // positive.
                _negSliderFill.fillAmount =- lerpValue;
            }
        }
    }
}
