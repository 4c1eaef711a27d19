using UnityEngine;

public class ToolTShirtColor : ToolBase {
}
