using UnityEngine;

public class ToolComb : ToolBase {
}
