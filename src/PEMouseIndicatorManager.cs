/*
 * Picks one of four direction sprites from the quadrant the mouse sits in around a reference
 * object, fading that sprite in and the other three out, but only when the level controller marks
 * that move as possible. Update does all of this each frame after a start delay, keeping the last
 * mouse position and input time on the shared game controller. After two seconds without mouse
 * input it hides the cursor and arrows. While the left button is held it passes the shown
 * direction to the level controller's Calculate. Hide() stops the whole cycle until Show() is
 * called; Hide(false) only fades the arrows out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PEMouseIndicatorManager : MonoBehaviour
{

    public SpriteRenderer north;
    public SpriteRenderer est;
    public SpriteRenderer sud;
    public SpriteRenderer west;

    public GameObject centerReference;

    private PELevelController lvlCtr;
    /// <summary>
    /// Reset to None every active frame, so it stays None when no quadrant matches or the move is
    /// not possible, and that value is what Calculate then receives.
    /// </summary>
    private Vector3 currentShownDirection;
    private bool showDirection = true;
    /// <summary>
    /// Alpha change per second: at 5 and 60 fps each frame adds about 0.083, so a full fade takes
    /// about twelve frames, or 0.2 s.
    /// </summary>
    private float changeFadeSpeed = 5f;
    private float startShowDelay = 1f;
    private float scriptStartTime;

    private void Awake()
    {
        // The start delay in Update is measured from this fixed-time stamp.
        scriptStartTime = Time.fixedTime;
    }

    void Start()
    {
        lvlCtr = PEGameController.GetInstance().GetCurrentLevelController();
    }

    IEnumerator FadeIn(SpriteRenderer sr, float fadeSpeed)
    {
        // Each frame adds fadeSpeed times the frame time to alpha until it reaches 1, keeping the
        // RGB channels unchanged.
        while (sr.color.a < 1)
        {
            Color spriteColor = sr.color;
            float fadeAmount = spriteColor.a + (fadeSpeed * Time.deltaTime);

            sr.color = new Color(spriteColor.r, spriteColor.g, spriteColor.b, fadeAmount);
            yield return null;
        }
    }

    IEnumerator FadeOut(SpriteRenderer sr, float fadeSpeed)
    {
        // Mirror of FadeIn, lowering alpha each frame until it reaches 0.
        while (sr.color.a > 0)
        {
            Color spriteColor = sr.color;
            float fadeAmount = spriteColor.a - (fadeSpeed * Time.deltaTime);

            sr.color = new Color(spriteColor.r, spriteColor.g, spriteColor.b, fadeAmount);
            yield return null;
        }
    }


    // Update is called once per frame
    void Update()
    {
        if(Time.fixedTime - scriptStartTime > startShowDelay && showDirection)
        {
            // Both parts must hold, so the cursor and arrows only hide when the mouse is still and
            // the last recorded input is over two seconds old.
            if(PEGameController.GetInstance().GetLastMousePosition() == Input.mousePosition && (Time.fixedTime - PEGameController.GetInstance().GetLastMouseInputTime()) > 2f)//Hide after 2 sec of inactivity
            {
                Cursor.visible = false;
                Hide(false);
            }
            else
            {
                // The stored time only moves on real motion, so the inactivity clock keeps running
                // while the mouse rests.
                if (PEGameController.GetInstance().GetLastMousePosition() != Input.mousePosition)
                {
                    PEGameController.GetInstance().SetLastMousePosition(Input.mousePosition);
                    PEGameController.GetInstance().SetLastMouseInputTime(Time.fixedTime);
                }
                Cursor.visible = true;
                Vector3 origin = lvlCtr.GetCamera().WorldToScreenPoint(centerReference.transform.position);
                // The offset is in screen pixels from the reference point; for example (30, -10)
                // has x > 0 and y < 0, which picks Est.
                Vector3 mouseOffset = PEGameController.GetInstance().GetLastMousePosition() - origin;
                // Fades from the previous frame are stopped before the Show methods start new
                // ones.
                StopAllCoroutines();
                currentShownDirection = PEDirections.None;
                // An offset with x or y exactly 0 matches no branch, leaving the direction None so
                // the arrows fade out.
                if (mouseOffset.x > 0 && mouseOffset.y > 0)//if mouse is in north cone
                {
                    ShowNorth();
                }
                else if (mouseOffset.x > 0 && mouseOffset.y < 0)//if mouse is in est cone
                {
                    ShowEst();
                }
                else if (mouseOffset.x < 0 && mouseOffset.y < 0)//if mouse is in sud cone
                {
                    ShowSud();
                }
                else if (mouseOffset.x < 0 && mouseOffset.y > 0)//if mouse is in west cone
                {
                    ShowWest();
                }
                if (currentShownDirection == PEDirections.None)//the pointed move is not possible
                {
                    Hide(false);
                }

                // Runs every frame the button is held, even when the direction is None, and
                // refreshes the input time so the cursor stays visible.
                if (Input.GetMouseButton(0))
                {
                    lvlCtr.Calculate(currentShownDirection);
                    PEGameController.GetInstance().SetLastMouseInputTime(Time.fixedTime);
                }
            }
        }

    }

    private void ShowNorth()
    {
        bool possible;
        // If the direction has no entry, TryGetValue leaves possible false and nothing changes.
        lvlCtr.GetCurrentPossibleMove().TryGetValue(PEDirections.Nord, out possible);
        if (possible)
        {
            StartCoroutine(FadeIn(north, changeFadeSpeed));
            StartCoroutine(FadeOut(est, changeFadeSpeed));
            StartCoroutine(FadeOut(sud, changeFadeSpeed));
            StartCoroutine(FadeOut(west, changeFadeSpeed));
            currentShownDirection = PEDirections.Nord;
        }
    }

    private void ShowEst()
    {
        bool possible;
        lvlCtr.GetCurrentPossibleMove().TryGetValue(PEDirections.Est, out possible);
        if (possible)
        {
        StartCoroutine(FadeOut(north, changeFadeSpeed));
        StartCoroutine(FadeIn(est, changeFadeSpeed));
        StartCoroutine(FadeOut(sud, changeFadeSpeed));
        StartCoroutine(FadeOut(west, changeFadeSpeed));
        currentShownDirection = PEDirections.Est;
        }

    }

    private void ShowSud()
    {
        bool possible;
        lvlCtr.GetCurrentPossibleMove().TryGetValue(PEDirections.Sud, out possible);
        if (possible)
        {
            StartCoroutine(FadeOut(north, changeFadeSpeed));
            StartCoroutine(FadeOut(est, changeFadeSpeed));
            StartCoroutine(FadeIn(sud, changeFadeSpeed));
            StartCoroutine(FadeOut(west, changeFadeSpeed));
            currentShownDirection = PEDirections.Sud;
        }

    }

    private void ShowWest()
    {
        bool possible;
        lvlCtr.GetCurrentPossibleMove().TryGetValue(PEDirections.West, out possible);
        if (possible)
        {
            StartCoroutine(FadeOut(north, changeFadeSpeed));
            StartCoroutine(FadeOut(est, changeFadeSpeed));
            StartCoroutine(FadeOut(sud, changeFadeSpeed));
            StartCoroutine(FadeIn(west, changeFadeSpeed));
            currentShownDirection = PEDirections.West;
        }

    }

    public void Show()
    {
        showDirection = true;
    }

    /// <summary>
    /// With the default locked = true, Update stays inactive until Show() is called.
    /// </summary>
    public void Hide(bool locked = true)
    {
        if(locked)
        {
            showDirection = false;
        }
        
        StopAllCoroutines();
        // Uses a fixed speed of 10, so hiding is twice as fast as a direction change.
        StartCoroutine(FadeOut(north, 10));
        StartCoroutine(FadeOut(est, 10));
        StartCoroutine(FadeOut(sud, 10));
        StartCoroutine(FadeOut(west, 10));
        currentShownDirection = PEDirections.None;
    }
}
