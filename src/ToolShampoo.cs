using UnityEngine;

public class ToolShampoo : ToolBase {
}
