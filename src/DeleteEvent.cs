using UnityEngine;

public class DeleteEvent : MonoBehaviour{
    /// <summary>
    /// Called when the pop-up's exit animation ends; removes the pop-up.
    /// </summary>
    public void DestroyEvent(){
        Destroy(gameObject);
    }
}
