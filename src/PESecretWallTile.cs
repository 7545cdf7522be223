/*
 * Sets up a wall tile from its secret level's saved state. InProgress or later hides
 * tileToDeactivate, and exactly InProgress also stops the tile's particles and marks them inactive
 * for PESecretParticle. Earlier states close the linked door at once and deactivate this tile.
 */
using UnityEngine;

public class PESecretWallTile : MonoBehaviour {
    [SerializeField]
    public int secretLevelNumber;
    [SerializeField]
    public GameObject tileToDeactivate;
    [SerializeField]
    public GameObject linkedDoor;
    [SerializeField]
    public GameObject particleSystem;

    bool particleActive = true;

    void Start() {
        PESecretsState secretLevelState = (PESecretsState)PEGameController.GetInstance().GetSecretLevelState(secretLevelNumber);
        if (secretLevelState >= PESecretsState.InProgress) {
            tileToDeactivate.SetActive(false);
            if (secretLevelState == PESecretsState.InProgress) {
                particleActive = false;
                if (particleSystem.activeSelf) {
                    particleSystem.GetComponentInChildren<ParticleSystem>().Stop();
                }
            }               
        }else {
            if (linkedDoor != null) {
                linkedDoor.GetComponent<PEDoorTile>().CloseNow();
            }
            gameObject.SetActive(false);
        }
    }

    public bool IsParticleActive() {
        return particleActive;
    }

}
