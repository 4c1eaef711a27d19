using UnityEngine;

public class ToolFrizz : ToolBase {
}
