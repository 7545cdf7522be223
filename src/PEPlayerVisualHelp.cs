/*
 * Awake hides both gesture objects and resets the game controller's time since last input, then
 * the first FixedUpdate shows the swipe hint.
 */
using UnityEngine;

public class PEPlayerVisualHelp : MonoBehaviour {
    [SerializeField]
    public GameObject swipeGesture;
    [SerializeField]
    public GameObject quadGesture;
    bool helpNoMoreNeeded;
    /// <summary>
    /// Limits FixedUpdate to a single activation, so hiding the hint later sticks.
    /// </summary>
    bool shown;

    void Awake(){
        if (swipeGesture == null || quadGesture == null) {
            throw new PEException("Visual help elements are not set !");
        }
        swipeGesture.SetActive(false);
        quadGesture.SetActive(false);
        PEGameController.GetInstance().ResetTimeAfterLastInput();
    }

    public void ShowSwipeGesture(bool show) {
        swipeGesture.SetActive(show);
    }

    public void ShowQuadGesture(bool show) {
        quadGesture.SetActive(show);
    }

    public void HideAll() {
        ShowSwipeGesture(false);
        ShowQuadGesture(false);
    }

    public void FixedUpdate() {
        if (!helpNoMoreNeeded) {
            if (!shown) {
                ShowSwipeGesture(true);
                shown = true;
            }
        }
    }
}
