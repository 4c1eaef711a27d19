/*
 * Moves this object to the world origin at start when the device reports no webcams.
 */
using UnityEngine;

public class AlbumButtonHolder : MonoBehaviour
{
    void Start()
    {
        if (WebCamTexture.devices.Length == 0)
        {
            transform.position = Vector3.zero;
        }
    }
}
