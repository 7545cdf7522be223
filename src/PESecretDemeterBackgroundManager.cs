/*
 * Runs the resolution effect of a Demeter secret level. Start sets the background sprite, shows
 * the plant sprite on this object and picks the unresolved and resolved particle objects for the
 * current platform. After InitBGTransition, Update fades the plant sprite in, blends each
 * registered end-tint object toward its end color and stops the unresolved particles. Once the
 * fade is complete and none of those systems still emits, it shows the resolved particles and
 * ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PESecretDemeterBackgroundManager : MonoBehaviour {
    [SerializeField]
    public float transitionTime = 2f;
    [SerializeField]
    public Sprite plantBackgroundChapter;
    [SerializeField]
    public Sprite[] backgroundChapter;
    [SerializeField]
    public GameObject[] unresolvedParticules;
    [SerializeField]
    public GameObject[] resolvedParticules;
    [SerializeField]
    public SpriteRenderer background;

    public bool transition = false;
    float timestamp;
    SpriteRenderer currentSP;
    GameObject unresolvedP, resolvedP;

    /// <summary>
    /// Objects added through RegisterEndTint; only those in the list while the fade runs are
    /// tinted.
    /// </summary>
    List<PEDemeterSecretEndTint> endTintChange = new List<PEDemeterSecretEndTint>();

    void Start() {
        if (backgroundChapter == null || backgroundChapter.Length < 1) {
            throw new Exception("The chapter backgrounds are not assigned to the Secret Background Manager Component.");
        }
        
        // All three per-platform lookups use the same wrapped index, so both particle arrays need
        // an entry at that index too.
        background.sprite = backgroundChapter[PEGameController.GetInstance().GetCurrentPlatform() % PEValuesMapping.MAX_CHAPTER_PERSEPHONE];
        currentSP = GetComponent<SpriteRenderer>();
        currentSP.sprite = plantBackgroundChapter;
        unresolvedP = unresolvedParticules[PEGameController.GetInstance().GetCurrentPlatform() % PEValuesMapping.MAX_CHAPTER_PERSEPHONE];
        resolvedP = resolvedParticules[PEGameController.GetInstance().GetCurrentPlatform() % PEValuesMapping.MAX_CHAPTER_PERSEPHONE];
    }

    void Update() {
        if (transition) {
            float timeProgress = (Time.time - timestamp) / transitionTime;
            // SmoothStep clamps progress, so while the fade waits on particles the sprite stays
            // fully opaque and the tints stay at their end color.
            currentSP.color = new Color(currentSP.color.r, currentSP.color.g, currentSP.color.b, Mathf.SmoothStep(0f, 1f, timeProgress));
            ChangeEndTint(timeProgress);
            bool stopEmitting = true;
            foreach (var ps in unresolvedP.GetComponentsInChildren<ParticleSystem>()) {
                if (ps.isPlaying) {
                    ps.Stop();
                }
                if (ps.isEmitting) {
                    stopEmitting = false;
                }
            }
            // Both conditions must hold: a fade past 1 keeps running while any unresolved system
            // still reports emitting.
            if (timeProgress >= 1 & stopEmitting) {
                resolvedP.SetActive(true);
                transition = false;
            }
        }
    }

    public void RegisterEndTint(PEDemeterSecretEndTint endTint) {
        endTintChange.Add(endTint);
    }

    public void Reset() {
        transition = false;
        currentSP.color = new Color(currentSP.color.r, currentSP.color.g, currentSP.color.b, 0f);
    }

    public void InitBGTransition() {
        transition = true;
        timestamp = Time.time;
    }

    /// <summary>
    /// Disables every PEElementTint under each registered object, then writes the tint interpolated
    /// from original to end color into its first child SpriteRenderer; destroyed entries are
    /// skipped. Halfway, a red channel going from 1 to 0 is 0.5.
    /// </summary>
    void ChangeEndTint(float progression) {
        foreach (PEDemeterSecretEndTint secretEndTint in endTintChange) {
            if (secretEndTint != null) {
                foreach (PEElementTint elementTint in secretEndTint.gameObject.GetComponentsInChildren<PEElementTint>()) {
                    if (elementTint != null) {
                        elementTint.enabled = false;
                    }
                }
                SpriteRenderer endSprite = secretEndTint.gameObject.GetComponentInChildren<SpriteRenderer>();
                Color originalTint = secretEndTint.GetOriginalTint();
                Color transitionTint = secretEndTint.endTint;
                Color newTint = new Color(Mathf.SmoothStep(originalTint.r, transitionTint.r, progression), Mathf.SmoothStep(originalTint.g, transitionTint.g, progression), Mathf.SmoothStep(originalTint.b, transitionTint.b, progression), Mathf.SmoothStep(originalTint.a, transitionTint.a, progression));
                if (endSprite != null) {
                    endSprite.color = newTint;
                }
                    
            }
        }
    }
}
