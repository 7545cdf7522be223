/*
 * At start, closes bridges for linked secrets not yet past InProgress, counting back from the last
 * bridge, and ends the innermost closed one.
 */
using UnityEngine;

public class PESecretBridgeManager : MonoBehaviour {
    [SerializeField]
    public PEPlantBridge[] bridges;
    [SerializeField]
    public int[] secretsLinked;
    void Start() {
        // Mismatched array lengths log an error and leave every bridge as it is.
        if (secretsLinked.Length != bridges.Length) {
            PEDebugUtils.LogError(GetType(), "Number of secrets level not the same as number of linked bridges.");
            return;
        }
        PEGameController gameController = PEGameController.GetInstance();
        int notSecretOpen = secretsLinked.Length;
        foreach (var secretLevel in secretsLinked) {
            if (gameController.GetSecretLevelState(secretLevel) > (int)PESecretsState.InProgress) {
                notSecretOpen--;
            }
        }

        // Three secrets with one finished give 2, so bridges[2] and bridges[1] close and
        // bridges[1] gets End.
        for (int i = 0; i < notSecretOpen; i++) {
            bridges[bridges.Length - 1 - i].Close();
            if (i == notSecretOpen - 1) {
                bridges[bridges.Length - 1 - i].End();
            }
        }
    }
}
