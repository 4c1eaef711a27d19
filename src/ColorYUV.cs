/*
 * Plain value type that groups three integer color fields, y, u and v.
 */
using UnityEngine;
 
struct ColorYUV
{
	public int y;
    public int u;
    public int v;  
}
