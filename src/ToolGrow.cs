using UnityEngine;

public class ToolGrow : ToolBase {
}
