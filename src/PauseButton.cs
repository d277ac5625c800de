/*
 * Hooks the button's click to PauseManager.instance.PauseTheGame, so that singleton must exist by
 * the time Start runs.
 */
using UnityEngine;
using UnityEngine.UI;



public class PauseButton : MonoBehaviour
{
    private Button myButton;

    void Start()
    {
        myButton = GetComponent<Button>();
        myButton.onClick.AddListener(PauseManager.instance.PauseTheGame);
    }
}
