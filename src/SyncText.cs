/*
 * Refreshes four labels with sector stats each time GameManager reports a morale update; until
 * then they keep their editor text.
 */
using Core;
using TMPro;
using UnityEngine;

public class SyncText : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI text1;
    [SerializeField] private TextMeshProUGUI text2;
    [SerializeField] private TextMeshProUGUI text3;
    [SerializeField] private TextMeshProUGUI text4;
    private GameManager _manager => GameManager.GameManagerInstance;
    

    private void Start()
    {
        _manager.OnMoralUpdated += OnMoralUpdated;
    }

    private void OnMoralUpdated(object sender, GameManager.OnStatUpdatedEventArgs e)
    {
        // All four are rewritten on every event, read from _privateSectorStats rather than the
        // event args.
        text1.text = "Health: " + _manager._privateSectorStats[Sector.Health];
        text2.text = "Happiness: " + _manager._privateSectorStats[Sector.Happiness];
        text3.text = "Education: " + _manager._privateSectorStats[Sector.Education];
        text4.text = "Environment: " + _manager._privateSectorStats[Sector.Environment];
    }
}
