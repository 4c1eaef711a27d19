using UnityEngine;

public class ToolPaint : ToolBase {
}
