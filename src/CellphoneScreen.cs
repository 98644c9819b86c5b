using System.Collections;
using Core;
using UnityEngine;

public class CellphoneScreen : MonoBehaviour
{
    [SerializeField] private SpriteRenderer spriteRenderer;
    [SerializeField] private GameObject lightOBJ;
    [SerializeField] private float flashTime;
    private GameManager _manager => GameManager.GameManagerInstance;
    

    private void Start()
    {
        // The handler is never removed, so this object must outlive the game manager's event.
        _manager.OnMoralUpdated += OnWealthUpdated;
    }

    private void OnWealthUpdated(object sender, GameManager.OnStatUpdatedEventArgs e)
    {
        StartCoroutine(CoolDown());
    }

    /// <summary>
    /// Each morale update starts its own flash; overlapping flashes end at the first one's flashTime
    /// mark.
    /// </summary>
    private IEnumerator CoolDown()
    {
        lightOBJ.SetActive(true);
        spriteRenderer.color = Color.white;
        yield return new WaitForSeconds(flashTime);
        spriteRenderer.color = Color.black;
        lightOBJ.SetActive(false);
    }
}
