using UnityEngine;

public class ToolScissors : ToolBase {
}
