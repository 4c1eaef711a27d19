using UnityEngine;

public class ToolRazor : ToolBase {
}
