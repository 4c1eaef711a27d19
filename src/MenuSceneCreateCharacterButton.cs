/*
 * Holds references to the menu, step one and GUI holders; it defines no behavior.
 */
using UnityEngine;

public class MenuSceneCreateCharacterButton : MonoBehaviour
{
	public MenuSceneController menuSceneController;
	public StartSceneStep1 step1;

	public GameObject[] guiHolders;

}
