using UnityEngine;

public class ToolCurl : ToolBase {
}
