using UnityEngine;

public class DeleteEvent : MonoBehaviour{
    /// <summary>
    /// Calling this changes nothing; the body is empty.
    /// </summary>
    public void DestroyEvent(){ }
}
