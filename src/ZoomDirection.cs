/// <summary>
/// Two-value enumeration that selects between zooming in and zooming out.
/// </summary>
public enum ZoomDirection
{
	ZoomIn,
	ZoomOut,
}
