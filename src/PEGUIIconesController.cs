using UnityEngine;

/// <summary>
/// Classe gérant l'icone sur les menus chapitres vis à vis du joueur.
/// Quatre états peuvent être donnés :
/// - non-découvert
/// - découvert
/// - déjà jouée
/// - persephone ou demeter
/// </summary>
public class PEGUIIconesController : MonoBehaviour 
{
	public GameObject character;
	public GameObject undiscovered;
	public GameObject discovered;
	public GameObject finished;



	void Start () 
	{
		// Fails at start if any icon object is unassigned, because the setters use them without
		// null checks.
		if( character == null || undiscovered == null || discovered == null || finished == null )
		{
			throw new PEException( "One or more icones element are not set for " + gameObject.name );
		}
	}

	public void SetDiscovered()
	{
		undiscovered.SetActive( false );
		finished.SetActive( false );
		discovered.SetActive( true );

	}
	//is the icon for the current old map of the player
	public void SetCurrentUsedChapter( bool used )
	{
		// The character marker toggles independently of the three state icons.
		character.SetActive( used );
	}
	public void SetFinished()
	{
		undiscovered.SetActive( false );
		finished.SetActive( true );
		discovered.SetActive( false );
	}
}
