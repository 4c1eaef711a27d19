/*
 * Defines a callback for pressed collider buttons and an enumeration listing salon tool choices.
 */
using UnityEngine;

interface ColliderButtonInterface
{
	void ButtonWasPressed( ColliderButton button );
}

public enum SalonTool
{
	NoTool,
	Comb,
	Paint,
	Scissors,
	Grow,
	Curl,
	Shave,
	Razor,
	ColorWheel,
	Frizz,
	Straighten,
	Shower,
	Blowdry,
	Accessory,
	Photo,
	Shampoo,
	TShirt,
}
