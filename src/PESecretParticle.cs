/*
 * Stops this particle system at start if the linked wall tile reports its particles as inactive.
 */
using UnityEngine;

public class PESecretParticle : MonoBehaviour {
    [SerializeField]
    public PESecretWallTile wallTile;

    void Start() {
        if (wallTile != null && !wallTile.IsParticleActive()) {
            GetComponent<ParticleSystem>().Stop();
        }
    }

}
