namespace AnimationOrTween
{
	/// <summary>
	/// Animation direction.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Play the animation in reverse.
		/// </summary>

		Reverse = -1,
		
		/// <summary>
		/// Automatically determine the animation direction based on tween event's current state.
		/// </summary>

		Toggle = 0,
		
		/// <summary>
		/// Play the animation forward.
		/// </summary>

		Forward = 1,
	}

	/// <summary>
	/// Legacy animation's "if finished" state.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Disable the game object if the animation finished playing in reverse (animation's speed is -1).
		/// </summary>

		DisableAfterReverse = -1,

		/// <summary>
		/// Do not disable the game object.
		/// </summary>

		DoNotDisable = 0,

		/// <summary>
		/// Disable the game object if the animation finished playing forward (animation's speed is 1).
		/// </summary>

		DisableAfterForward = 1,
	}

	/// <summary>
	/// Legacy animation's "what should the state be enabled game objects that is about to play the animation be", applies for children too.
	/// Set the element to true if the child does rely on animation to show.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Do nothing
		/// </summary>

		DoNothing = 0,

		/// <summary>
		/// Enable all child game objects recursively before playing the animation
		/// </summary>
		EnableThenPlay = 1,
	}

	/// <summary>
	/// Trigger conditions.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Trigger the animation when the game object receives an OnClick event.
		/// </summary>

		OnClick,

		/// <summary>
		/// Trigger the animatin when the game object receives an OnHover event.
		/// </summary>

		OnHover,

		/// <summary>
		/// Trigger the animation when the game object receives an OnPress event.
		/// </summary>

		OnPress,

		/// <summary>
		/// Trigger the animation when the game object receives an OnHover(true) event.
		/// </summary>

		OnHoverTrue,

		/// <summary>
		/// Trigger the animation when the game object receives an OnHover(false) event.
		/// </summary>

		OnHoverFalse,

		/// <summary>
		/// Trigger the animation when the game object receives an OnPress(true) event.
		/// </summary>

		OnPressTrue,

		/// <summary>
		/// Trigger the animation when the game object receives an OnPress(false) event.
		/// </summary>

		OnPressFalse,

		/// <summary>
		/// Trigger the animation when the game object receives an OnActivate event.
		/// </summary>

		OnActivate,

		/// <summary>
		/// Trigger the animation when the game object receives an OnActivate(true) event.
		/// </summary>

		OnActivateTrue,

		/// <summary>
		/// Trigger the animation when the game object receives an OnActivate(false) event.
		/// </summary>

		OnActivateFalse,

		/// <summary>
		/// Trigger the animation when the game object receives an OnDoubleClick event.
		/// </summary>

		OnDoubleClick,

		/// <summary>
		/// Trigger the animation when the game object receives an OnSelect event.
		/// </summary>

		OnSelect,

		/// <summary>
		/// Trigger the animation when the game object receives an OnSelect(true) event.
		/// </summary>

		OnSelectTrue,

		/// <summary>
		/// Trigger the animation when the game object receives an OnSelect(false) event.
		/// </summary>

		OnSelectFalse,
	}
}
