/*
 * Value type with the same three integer fields as ColorYUV.
 */
using UnityEngine;
 
struct ColorYUV2
{
	public int y;
    public int u;
    public int v;  
}
