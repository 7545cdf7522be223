/*
 * Shows one background chosen by index, taking its sprite, position and scale from three parallel
 * arrays. Each array must cover every index that is used.
 */
using UnityEngine;

public class PEHadesBackgroundsManager : MonoBehaviour {
    public Sprite[] backgrounds;
    public Vector3[] backgroundPositions;
    public Vector3[] backgroundScales;
    public GameObject backgroundGameObject;
    private int currentBackground;

	// Use this for initialization
	void Start () {
        // At start, the index is the current platform number taken from the level controller.
        currentBackground = PEGameController.GetInstance().GetCurrentLevelController().GetCurrentPlatformNumber();
        backgroundGameObject.GetComponent<SpriteRenderer>().sprite = backgrounds[currentBackground];
        backgroundGameObject.transform.position = backgroundPositions[currentBackground];
        backgroundGameObject.transform.localScale = backgroundScales[currentBackground];
	}
	
    public void ChangeBackground(int levelIndex)
    {
        // Applies the same three settings for any later index, for example when the platform
        // changes.
        currentBackground = levelIndex;
        backgroundGameObject.GetComponent<SpriteRenderer>().sprite = backgrounds[levelIndex];
        backgroundGameObject.transform.position = backgroundPositions[levelIndex];
        backgroundGameObject.transform.localScale = backgroundScales[levelIndex];
    }
}
