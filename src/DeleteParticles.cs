/*
 * Destroys its own GameObject timeToDestroy seconds after Start.
 */
using UnityEngine;

public class DeleteParticles : MonoBehaviour
{
    [SerializeField] private float timeToDestroy;
    private void Start()
    {
        Invoke(nameof(KillObject), timeToDestroy);
    }

    private void KillObject()
    {
        Destroy(gameObject);
    }
}
