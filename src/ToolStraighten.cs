using UnityEngine;

public class ToolStraighten : ToolBase {
}
