/*
 * One of a pair of colour-wheel buttons linked through otherColorWheel. Activating one pops it up,
 * pops down and unselects the other, and points the shared ColorWheel at this button with its
 * current colour. It also shows this button's marker after a delay and hides the other's. It
 * ignores shared tool-change events and refuses active-tool changes, so ToolButton's select logic
 * never runs for it.
 */
using UnityEngine;
using System.Collections;

public class ToolButtonColorWheel : ToolButton {
	public Color startColor;
	public Collider colorCollider;
	public ColorWheel colorWheel;
	public GameObject colorMesh;
	public GameObject popupNode;
	public GameObject textureHolder;
	public Texture2D texture;
	public GameObject colorMarker;
	public GameObject colorDot;
	public bool flipped;
	public bool isSelected;
	public int state;
	
	public ToolButtonColorWheel otherColorWheel;
	public static ToolButtonColorWheel activeColorWheel;
	
	void Start() {
		// Alpha is forced to 1 so the mesh and dot show the full colour.
		startColor.a = 1;
		colorMesh.renderer.material.color = startColor;
		colorDot.renderer.material.color = startColor;
		texture = (Texture2D)textureHolder.renderer.material.mainTexture;
		
		if (isSelected) {
			Activate(false);
		} else {
			popupNode.animation.Play("Popdown");
			toolNode.animation.Play("Unselect");
		}
		colorMarker.SetActive(isSelected);
	}
	
	void ActivateColorMarker(bool active)
	{
		// Cancels any pending marker activation, so a quick switch cannot show a stale marker.
		StopAllCoroutines();
		if (active)
		{
			StartCoroutine(WaitForActivation());
		}
		else
		{
			colorMarker.SetActive(false);
		}
	}
	
	IEnumerator WaitForActivation()
	{
		// The marker appears 0.65 s after activation.
		yield return new WaitForSeconds(0.65f);
		colorMarker.SetActive(true);
	}
	
	public void Activate(bool playSound) {
		
		// The pop animations run only when the selection changes; the Select animation and the
		// colour handoff run every time, including from Start.
		if (!isSelected) {
			popupNode.animation.Play("Popup");
			otherColorWheel.popupNode.animation.Play("Popdown");
			otherColorWheel.toolNode.animation.Play("Unselect");
		}
		toolNode.animation.Play("Select");
		if (playSound)
		{
			SoundManager.Instance.PlayClip("spray_select");
		}
		isSelected = true;
		otherColorWheel.isSelected = false;
	
		activeColorWheel = this;
		colorWheel.SetColor(colorMesh.renderer.material.color);
		colorWheel.currentWheel = this;
		
		ActivateColorMarker(true);
		otherColorWheel.ActivateColorMarker(false);
	}
	
	public void Toggle() {
		// A wheel that is already selected ignores touches.
		if (!isSelected) {
			Activate(true);
		}
	}
	
	public override void TouchDown()
	{
		Toggle();	
	}
	
	public override void HandleChangedActiveTool(SalonTool tool)
	{
	}
	
	public override bool AcceptActiveToolChange()
	{
		return false;
	}
}
