/*
 * Reveals letters as choices accumulate: only the first shows at start, and each choice reported
 * by ChoiceManager raises a counter that unlocks later letters at fixed thresholds.
 */
using System.Collections.Generic;
using Core;
using UI;
using UnityEngine;

public class LettersScript : MonoBehaviour
{
    private ChoiceManager _choiceManager => ChoiceManager.choiceManager;
    private int passedChoices;
    public List<GameObject> letters;
    private void Start()
    {
        foreach (var letter in letters)
        {
            letter.SetActive(false);
        }

        letters[0].SetActive(true);
        _choiceManager.OnNewChoiceAdded += OnNewChoiceAdded;
    }

    private void OnNewChoiceAdded(object sender, ChoiceMono e)
    {
        passedChoices++;
        // Checks are strict, so the 6th choice shows letter 1, the 21st letter 2, the 51st letter
        // 3, the 71st letter 4.
        if (passedChoices > 5)
        {
            letters[1].SetActive(true);
        }
        if (passedChoices > 20)
        {
            letters[2].SetActive(true);
        }
        if (passedChoices > 50)
        {
            letters[3].SetActive(true);
        }
        if (passedChoices > 70)
        {
            letters[4].SetActive(true);
        }
    }
}
