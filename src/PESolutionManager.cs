/*
 * Replays a stored solution for the level the player came from, then returns to that chapter.
 * Awake keeps only a manager whose hadesSolution matches the game mode, sets up the platform, and
 * looks up the move string by chapter scene name and level number. After StartSowingSolution,
 * Update feeds one move per frame whenever the level controller is not waiting on rendering.
 * QuitSolution then restores time scale and platform and loads the chapter scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class PESolutionManager : MonoBehaviour {

    [SerializeField]
    public PEGUIIngameController gui;
    [SerializeField]
    public bool hadesSolution;

    bool startSolution;
    string comeFromChapter;
    int comeFromLevelNumber;
    int currentInstruction = 0;

    PEGameController gc;

    char[] sol;

    Dictionary<string, string[]> solutions;

    void Awake() {
        gc = PEGameController.GetInstance();
        if(hadesSolution != gc.HadesMode) {
            // A mismatched manager removes itself at once and skips the rest of setup.
            DestroyImmediate(gameObject);
            return;
        }
        solutions = new solutions_data().GetSolutions();
        GetComponent<solution_chapter_data>().SetPlatformData(gc.GetSolutionLevel(), gc.GetSolutionCameraSize(), gc.GetSolutionCameraOffset());
        comeFromLevelNumber = gc.GetComeFromLevelNumber();
        comeFromChapter = gc.GetComeFromChapter();
        sol = GetSolutionFor(comeFromChapter, comeFromLevelNumber).ToCharArray();
        if (!gc.GetSolutionUsePersephone()) {
            gameObject.GetComponent<PELevelController>().usingDemeter = true;
        }
    }

    void Update() {
        if (startSolution && !gc.GetCurrentLevelController().IsWaitingForRender()) {
            ApplyInstruction(sol[currentInstruction]);
            currentInstruction = currentInstruction + 1;
            // Ends right after the last move: for "NES", after the third move currentInstruction
            // is 3 and 3 < 4, so the solution quits.
            if (sol.Length < currentInstruction + 1) {
                startSolution = false;
                QuitSolution();
            }
        }
    }

    public void StartSowingSolution() {
        startSolution = true;
        // Replay runs at 1.5x speed until QuitSolution resets the scale.
        Time.timeScale = 1.5f;
    }

    public void QuitSolution() {
        Time.timeScale = 1f;
        PEGameController.GetInstance().SetSolutionModeOff();
        PEGameController.GetInstance().SetCurrentPlatform(comeFromLevelNumber);
        gui.SetNextSceneToLoad(comeFromChapter);
        gui.LoadNextScene(null);
    }

    public void ApplyInstruction(char c) {
        switch (c) {
            case 'N': PEGameController.GetInstance().GetCurrentLevelController().Calculate(PEDirections.Nord); break;
            case 'E': PEGameController.GetInstance().GetCurrentLevelController().Calculate(PEDirections.Est); break;
            case 'S': PEGameController.GetInstance().GetCurrentLevelController().Calculate(PEDirections.Sud); break;
            case 'W': PEGameController.GetInstance().GetCurrentLevelController().Calculate(PEDirections.West); break;
            // Any character other than N, E, S or W is sent as a None move.
            default: PEGameController.GetInstance().GetCurrentLevelController().Calculate(PEDirections.None); break;
        }
    }

    string GetSolutionFor(string chapterSceneName, int levelNumber) {
        string[] valeur;
        // An unknown chapter leaves valeur null and an out-of-range level throws, so the table
        // must cover both the chapter and the level.
        solutions.TryGetValue(chapterSceneName, out valeur);
        return valeur[levelNumber];
    }
}
