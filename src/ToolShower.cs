using UnityEngine;

public class ToolShower : ToolBase {
}
