using UnityEngine;

/// <summary>
/// The curling iron's twin: touched strands frizz, their frizzFactor rising toward 1.
/// </summary>
public class ToolFrizz : ToolCurl {

	protected override void Change (HairImplementation hair, float amount)
	{
		hair.frizzFactor = Mathf.MoveTowards(hair.frizzFactor, 1, amount);
	}
}
