/*
 * Cycles among three head variants, keeping the loaded head, the mask texture and the highlight
 * texture in step with one index. Each change destroys the previous head and loads a prefab from
 * Resources/Heads named after head1, head2 or head3. The new head is parented at the origin of
 * headOffset and its name is recorded in SharedGameState. The mask copy and the highlight are then
 * swapped to match.
 */
using UnityEngine;

public class SS2SwitchHead : MonoBehaviour {
	public GameObject switchHeadButton;
	public GameObject startGameButton;
	public GameObject headOffset;

	public GameObject head1;
	public GameObject head2;
	public GameObject head3;
	
	public Texture highlight1;
	public Texture highlight2;
	public Texture highlight3;
	
	public GameObject highlightPlane;
	public GameObject maskPlane;

	private GameObject currentHead;
	private int index;
	private Texture maskTexture;
	
	public void SetHeadIndex(int index)
	{
		// Reloads only when the index differs; ReloadHead forces a reload at the same index.
		if (this.index != index) 
		{
			this.index = index;
			ChangeHead();
		}
	}
	
	public void ReloadHead()
	{
		ChangeHead();
	}
	
	void Start ()
	{	
		ChangeHead();		
		switchHeadButton.SetActive(true);
	}

	void OnClick()
	{
		// The index grows without wrapping, and every choice uses index % 3.
		SetHeadIndex(index + 1);
		Debug.Log("Changing head");
	}
	
	void ChangeHead()
	{
		if (currentHead != null) 
			Destroy (currentHead);

		// In C#, % keeps the sign, so a negative index such as -1 gives -1 and falls through to
		// head3, as it also does in the mask and highlight choices.
		string headName = head3.name;
		if (index % 3 == 0) 
			headName = head1.name;
		if (index % 3 == 1) 
			headName = head2.name;

		SharedGameState.Instance.currentHead = headName;
		currentHead = (GameObject)Instantiate (Resources.Load ("Heads/" + headName, typeof(GameObject)));

		currentHead.transform.parent = headOffset.transform;
		currentHead.transform.localPosition = Vector3.zero;
		currentHead.transform.localRotation = Quaternion.identity;


		UpdateMaskTexture ();
		UpdateHighlights ();
	}

	void UpdateMaskTexture()
	{
		
		string textureName = string.Empty;
		if (index % 3 == 0) 
			textureName = "head_mask";
		else if (index % 3 == 1) 
			textureName = "head_mask2";
		else 
			textureName = "head_mask3";

		// Instantiates a copy of the mask texture rather than assigning the loaded asset itself, and
		// frees the previous copy.
		if (maskTexture != null)
			Destroy(maskTexture);
		maskTexture = (Texture) Instantiate(Resources.Load("Textures/" + textureName));
		maskPlane.renderer.material.mainTexture = maskTexture;
	}
	
	void UpdateHighlights()
	{
		if (index % 3 == 0) 
		{
			highlightPlane.renderer.material.mainTexture = highlight1;
		} 
		else if (index % 3 == 1) 
		{
			highlightPlane.renderer.material.mainTexture = highlight2;
		} 
		else
		{
			highlightPlane.renderer.material.mainTexture = highlight3;
		}
	}
}
