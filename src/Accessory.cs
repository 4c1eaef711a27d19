/*
 * Keeps an accessory pinned to one vertex of a hair strand, following and turning with that strand
 * every frame while attached. Placement code sets hair, positionIndex and offset, then calls
 * DidPlaceAccessory to record the strand angle and rotation used as the baseline for later
 * turning. Disappear clears hair, which stops the following in Update, and starts a fall that
 * destroys the object.
 */
using UnityEngine;
using System.Collections;

public class Accessory : MonoBehaviour
{

    public bool canAttachToFace;
    public bool canAttachToHair;

    [System.NonSerialized]
    public AccessoryBox accessoryBox;
    
    [System.NonSerialized]
    public int positionIndex = 0;

    [System.NonSerialized]
    public HairImplementation hair;

    [System.NonSerialized]
    public Vector3 offset;

    [System.NonSerialized]
    public ToolAccessory accessoryTool;


    [System.NonSerialized]
    public bool isFirstPickup = true;

    float initialAngle;
    Quaternion initialRotation;


    [System.NonSerialized]
    public float zOffset;


    [System.NonSerialized]
    public bool destroyed;

    public bool canAttachToHead = true;

    public float minScale = 0.5f;
    public float maxScale = 2.0f;
    void Update()
    {
        // Only attached accessories follow; a null hair leaves the transform free for the arrival
        // and drop coroutines.
        if (hair == null)
            return;


        // Back hair puts the accessory slightly behind along world forward, other hair in front;
        // zOffset shifts both.
        float depth = hair.isBackHair ? -0.027f + zOffset : 0.09f + zOffset;
        transform.position = hair.transform.TransformPoint(hair.head.vertices[positionIndex] + offset) + Vector3.forward * depth;

        float angle = hairAngle();
        // Only the change in strand angle since placement is applied: a strand at -45 degrees when
        // placed and at 0 now turns the accessory -45 degrees about z from its placed rotation.
        transform.rotation = initialRotation * Quaternion.Euler(0, 0, initialAngle - angle);



    }

    /// <summary>
    /// Angle in degrees of the segment from vertex positionIndex-1 to positionIndex, measured
    /// clockwise. It needs positionIndex &gt;= 1.
    /// </summary>
    private float hairAngle(){
        return -Mathf.Rad2Deg * Mathf.Atan2( hair.head.vertices[positionIndex].y - hair.head.vertices[positionIndex-1].y,  hair.head.vertices[positionIndex].x - hair.head.vertices[positionIndex-1].x);
    }

    public void DidPlaceAccessory()
    {
        // hairAngle reads the previous vertex, so index 0 is raised to 1 before the baseline is
        // taken.
        if(positionIndex<1) positionIndex = 1;
        initialAngle = hairAngle();
        initialRotation = transform.rotation;
    }

    public void Appear(Vector3 targetPosition)
    {
        StartCoroutine(MoveToTarget(targetPosition));
    }

    IEnumerator MoveToTarget(Vector3 target){
        Vector3 diff = target - transform.localPosition;
        Vector3 start = transform.localPosition;
        float speed = 8f;
        float t = 0;
        while (t < 1)
        {
            transform.localPosition = start + diff*t;
            t += Time.deltaTime * speed;
            yield return new WaitForEndOfFrame();
        }
        transform.localPosition = start + diff;
    }

    public void Disappear()
    {
        if (destroyed) return;
        destroyed = true;
        hair = null;
        transform.parent = null;
        accessoryTool.RemoveAccessory(this);
        StartCoroutine(drop());
    }
    IEnumerator drop()
    {
        Vector3 velocity = Vector3.zero;
        // Horizontal speed is random in -1.5 to 1.5, with a fixed upward kick of 3 and gravity of
        // 20 per second squared.
        velocity.x = Random.value*3.0f - 1.5f;
        velocity.y = 3.0f;
        while (transform.position.y > -1f )
        {
            velocity.y -= 20 * Time.deltaTime;
            transform.position = transform.position + velocity * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        Destroy(gameObject);
    }

}
