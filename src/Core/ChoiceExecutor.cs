/*
 * Base component for actions that run when a choice executes; it does nothing by itself.
 */
using UnityEngine;
using UI;


namespace Core
{
    public class ChoiceExecutor : MonoBehaviour
    {

        public virtual void ExecuteChoice(ChoiceMono choice)
        {


        }
    }
}
