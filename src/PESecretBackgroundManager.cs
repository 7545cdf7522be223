/*
 * Start picks a chapter sprite by current platform, InitBGTransition starts an alpha ramp that
 * Update runs, and Reset makes the sprite transparent again.
 */
using System;
using UnityEngine;

public class PESecretBackgroundManager : MonoBehaviour {
    [SerializeField]
    public float transitionTime = 2f;
    [SerializeField]
    public Sprite[] backgroundChapter;

    bool transition = false;
    float timestamp;
    SpriteRenderer currentSP;

    void Start() {
        if (backgroundChapter == null || backgroundChapter.Length < 1) {
            throw new Exception("The chapter backgrounds are not assigned to the Secret Background Manager Component.");
        }
        currentSP = GetComponent<SpriteRenderer>();
        // The platform number wraps by MAX_CHAPTER_PERSEPHONE, so the array needs an entry for
        // every remainder.
        currentSP.sprite = backgroundChapter[PEGameController.GetInstance().GetCurrentPlatform() % PEValuesMapping.MAX_CHAPTER_PERSEPHONE];
    }

    void Update() {
        if (transition) {
            float timeProgress = (Time.time - timestamp) / transitionTime;
            // Alpha follows a smoothed 0 to 1 ramp; with transitionTime 2, one second in gives
            // 0.5.
            currentSP.color = new Color(currentSP.color.r, currentSP.color.g, currentSP.color.b, Mathf.SmoothStep(0f, 1f, timeProgress));
            if (timeProgress >= 1) {
                transition = false;
            }
        }
    }

    public void Reset() {
        transition = false;
        currentSP.color = new Color(currentSP.color.r, currentSP.color.g, currentSP.color.b, 0f);
    }

    public void InitBGTransition() {
        transition = true;
        timestamp = Time.time;
    }
}
