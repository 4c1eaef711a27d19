// Stand-in for the NGUI interface library: the widgets the game sets (UITexture, UISprite) and
// NGUITools.AddWidget. A click is the host sending OnClick to the named object, as NGUI does.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UITexture : UIWidget
{
	public Material material;
}

public class UISprite : UIWidget
{
}

public static class NGUITools
{
	/// <summary>
	/// A new child of parent, on its layer, holding a T.
	/// </summary>
	public static T AddWidget<T>(GameObject parent) where T : UIWidget
	{
		GameObject child = new GameObject(typeof(T).Name);
		child.layer = parent.layer;
		child.transform.parent = parent.transform;
		child.transform.localPosition = Vector3.zero;
		child.transform.localScale = Vector3.one;
		return child.AddComponent<T>();
	}
}
