/*
 * A click saves the game controller's head hairs to haircut.xml in the persistent data folder.
 */
using UnityEngine;

public class GSSaveHaircutButton : MonoBehaviour {
	
	public GameController gameController;
	
	void OnClick(){
		
		string path = Application.persistentDataPath + "/haircut.xml";
		
		SaveContainer saveContainer = new SaveContainer();
		saveContainer.SaveHaircut(gameController.headController.hairs, path);
		
	}
}
