/*
 * Drives an Animator on the same object by firing named triggers. A trigger chosen from the
 * current moral and wealth is fired on every stat update, and a "RandomFlip" trigger fires at
 * random intervals. Start subscribes to the stat events and to new-choice events. EnableTrump
 * forces the trumpChub trigger until a set number of new choices have been added, after which the
 * moral and wealth rules pick the state again.
 */
using Core;
using UI;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

namespace Polish {
    public class MrChubManager : MonoBehaviour {
        /// <summary>
        /// Wealth must be strictly above this for the moral state; with -500, wealth of -600 gives
        /// normal even at high moral.
        /// </summary>
        [SerializeField] private float poorChubMoralMaxMoney = -500f;
        [FormerlySerializedAs("handsomeChubMaxMoral")] [SerializeField] private float handsomeChubMinMoral = 100f;
        [SerializeField] private float chubbyChubMaxMoral;
        [SerializeField] private string chubby = "Chubby";
        [SerializeField] private string moral = "Moral";
        [SerializeField] private string normal = "Normal";
        [SerializeField] private string trumpChub = "trumpChub";
        [SerializeField] private float trumpStaysForMaxChoices = 5f;

        private Animator animator;
        private float count;
        public GameManager _manager => GameManager.GameManagerInstance;
        private float rnd;
        [HideInInspector]
        private bool trumpEnabled = false;
        private float trumpStaysForCurrentChoices;

        public void EnableTrump() {
            trumpEnabled = true;
            trumpStaysForCurrentChoices = trumpStaysForMaxChoices;
            RefreshChubs();
        }
        
        private void Awake() {
            // Fetched in Awake, which runs before Start subscribes the handlers that fire triggers
            // on it.
            animator = GetComponent<Animator>();
        }
    
        private void Start() {
            _manager.OnMoralUpdated += OnMoralUpdated;
            _manager.OnWealthUpdated += OnWealthUpdated;
            ChoiceManager.choiceManager.OnNewChoiceAdded += OnNewChoiceAdded;
            rnd = Random.Range(1f, 7f);
        }
        
        private void OnNewChoiceAdded(object sender, ChoiceMono e) {
            // Counts down even while trump is off, so once it reaches zero every later choice also
            // calls RefreshChubs.
            trumpStaysForCurrentChoices--;
            if (trumpStaysForCurrentChoices <= 0f) {
                trumpEnabled = false;
                RefreshChubs();
            }
        }

        private void Update() {
            // Adds frame time until the threshold is reached. The counter then resets and a new
            // threshold is drawn from the 1 to 7 range.
            if (count < rnd) {
                count += Time.deltaTime;
                return;
            }
            count = 0f;
            rnd = Random.Range(1f, 7f);
            animator.SetTrigger("RandomFlip");
            
        }

        private void RefreshChubs() {
            if (trumpEnabled) {
                SetChub(trumpChub);
                return;
            }
            
            // Negative moral is checked first, so moral -1 gives chubby whatever the wealth.
            if (_manager.CalculateMoral() < 0) {
                SetChub(chubby);
            } else if (_manager.CalculateMoral() > handsomeChubMinMoral && _manager.Wealth > poorChubMoralMaxMoney) {
                SetChub(this.moral);
            } else {
                SetChub(normal);
            }
        }

        private void SetChub(string state) {
            animator.SetTrigger(state);
        }

        private void OnWealthUpdated(object sender, GameManager.OnStatUpdatedEventArgs e) {
            RefreshChubs();
        }

        private void OnMoralUpdated(object sender, GameManager.OnStatUpdatedEventArgs e) {
            RefreshChubs();
        }
    }
}
