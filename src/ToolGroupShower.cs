/*
 * Shower group that swaps the third tool for the first when leaving.
 */
using UnityEngine;

public class ToolGroupShower : ToolGroup {
	public override void DidLeaveToolGroup ()
	{
		if (lastUsedTool == tools [2]) {
			lastUsedTool = tools [0];
		}

		base.DidLeaveToolGroup ();
	}

}
