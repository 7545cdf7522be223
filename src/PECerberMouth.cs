/*
 * Game element with an empty Initialize and RunAction; actions sent to it are never marked done.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PECerberMouth : PEGameElement {

	public override void Initialize() {
	}

	public override void RunAction(PERenderAction action) {
	}
}
