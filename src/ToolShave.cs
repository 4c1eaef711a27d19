using UnityEngine;

public class ToolShave : ToolBase {
}
