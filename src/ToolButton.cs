/*
 * Base class for salon tool buttons. While enabled, it listens for active-tool changes from the
 * shared game state and plays select or unselect animations on its group and tool nodes. TouchDown
 * makes this button's tool current and calls DidSelectTool, which plays the select sound.
 * Subclasses override these hooks. AcceptTouch reports whether a ray hits the button's collider
 * within 100 units.
 */
using UnityEngine;
using System.Collections;

public class ToolButton : MonoBehaviour
{
	public SalonTool tool;
	public bool instantOn;
	public GameObject toolGroupAnimationNode;
	public GameObject toolNode;
	
	public string selectSound;
	public bool showsIndicator = true;
	
	/// <summary>
	/// Subscribing in OnEnable and unsubscribing in OnDisable means a disabled button does not
	/// react to tool changes.
	/// </summary>
	void OnEnable()
	{
		SharedGameState.Instance.ChangedActiveTool += HandleChangedActiveTool;
	}
	
	void OnDisable()
	{
		SharedGameState.Instance.ChangedActiveTool -= HandleChangedActiveTool;
	}
	
	void Start()
	{
		// If this button's tool is already current at start, it shows the selected pose, with the
		// idle queued after Select.
		if (SharedGameState.Instance.currentTool == tool)
		{
			PlayAnimation("Select", AnimationPlayMode.Mix);
			if (toolNode != null)
			{
				toolNode.animation.Play("Select");
			}
			PlayAnimation("SelectIdle", AnimationPlayMode.Queue);
		}
	}
	
	public virtual bool AcceptActiveToolChange()
	{
		return true;	
	}
	
	/// <summary>
	/// When the passed tool is this button's, it unselects. Otherwise, if the shared current tool
	/// is this button's and the subclass allows the change, it selects.
	/// </summary>
	public virtual void HandleChangedActiveTool(SalonTool tool)
	{
		if (tool == this.tool)
		{
			if (toolNode != null)
			{
				toolNode.animation.Play("Unselect");
			}
			
			CrossFadeAnimation("Unselect");
			PlayAnimation("UnselectIdle", AnimationPlayMode.Queue);
		}
		else if (SharedGameState.Instance.currentTool == this.tool && AcceptActiveToolChange())
		{
			if (toolNode != null)
			{
				toolNode.animation.Play("Select");
			}
			
			CrossFadeAnimation("Select");
			PlayAnimation("SelectIdle", AnimationPlayMode.Queue);
		}
	}
	
	/// <summary>
	/// By default, a soft touch acts as a full touch-down and reports it as handled.
	/// </summary>
	public virtual bool SoftTouchDown()
	{
		TouchDown();
		return true;
	}
	
	public virtual void SoftTouchUp()
	{
	}
	
	public virtual void TouchDown()
	{
		SharedGameState.Instance.currentTool = tool;
		DidSelectTool();
	}
	
	public virtual bool AcceptTouch(Ray ray)
	{
		RaycastHit hit;
		if (collider.Raycast(ray, out hit, 100f))
			return true;
		return false;
	}
	
	public virtual void DidSelectTool()
	{
		if (!string.IsNullOrEmpty(selectSound))
		{
			SoundManager.Instance.PlayClip(selectSound);
		}
	}
	
	public virtual void TouchUp(bool selected)
	{
	}
	
	/// <summary>
	/// Plays only when the node, its Animation and a clip of that name all exist, so buttons
	/// without these animations are skipped.
	/// </summary>
	private void PlayAnimation(string animationName, AnimationPlayMode playMode)
	{
		if (toolGroupAnimationNode != null && toolGroupAnimationNode.animation != null && toolGroupAnimationNode.animation[animationName] != null)
		{
			toolGroupAnimationNode.animation.Play(animationName, playMode);
		}
	}
	
	private void CrossFadeAnimation(string animationName)
	{
		if (toolGroupAnimationNode != null && toolGroupAnimationNode.animation != null && toolGroupAnimationNode.animation[animationName] != null)
		{
			// Stopping first clears queued clips such as the idle, so the 0.2 s cross-fade starts
			// cleanly.
			toolGroupAnimationNode.animation.Stop();
			toolGroupAnimationNode.animation.CrossFade(animationName, 0.2f);
		}
	}
}
