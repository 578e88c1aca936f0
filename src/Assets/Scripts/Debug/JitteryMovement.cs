/*
 * A base class for objects that drift toward a target point while shaking. A subclass decides the
 * final position each frame through FilterMovement. Every frame the object steps toward a
 * destination shared by all instances, adds a random jitter whose strength ramps up from zero, and
 * stores its position in a ring buffer. When random movement is on and the destination is reached,
 * a coroutine waits and then picks a new random point on screen.
 */
using System.Collections;
using UnityEngine;

public abstract class JitteryMovement : MonoBehaviour
{
    /// <summary>
    /// This field is static, so all instances chase one destination, and any instance that picks a
    /// new point moves the target for all of them.
    /// </summary>
    public static Vector3 destination;
    public bool moveToRandomLocation = true;
    public float jitterStrength = 10f;
    public float speed = 2f;
    public float jitterToMaxDuration = 3f;
    public float waitDuration = 2f;
    public Color trailColor;
    public int pointsToTrack = 100;
    public int seed;

    private Vector2 jitterDir;
    private Vector3[] points;
    private int pointsIndex;
    private float jitterStrengthMax;
    private float eTime;
    private bool waiting;
    private Vector3 dir;

    private void Awake()
    {
        if(moveToRandomLocation)
        {
            destination = RandomDestination();
        }
        points = new Vector3[pointsToTrack];
        jitterStrengthMax = jitterStrength;
        Random.InitState(seed);
    }

    public void Update()
    {
        if (ReachedDestination() && moveToRandomLocation && !waiting)
        {
            StartCoroutine(WaitToMove());
        }

        points[pointsIndex] = transform.position;
        pointsIndex++;
        if (pointsIndex >= points.Length)
        {
            pointsIndex = 0;
        }

        Vector3 lastPos = transform.position;
        if (!ReachedDestination())
        {
            dir = (destination - transform.position);                   
            transform.position += dir.normalized * (speed * Time.deltaTime);
        }

        if (eTime < jitterToMaxDuration)
        {
            // The strength ramps up linearly. With jitterStrengthMax 10 and jitterToMaxDuration 3,
            // at eTime 1.5 the strength is 5. Once the ramp ends, the last computed value stays.
            jitterStrength = (jitterStrengthMax * eTime) / jitterToMaxDuration;
            eTime += Time.deltaTime;
        }
        jitterDir = Random.insideUnitCircle;
        transform.position += (Vector3)jitterDir.normalized * (jitterStrength * Time.deltaTime);

        transform.position = FilterMovement(lastPos, transform.position);
    }

    private IEnumerator WaitToMove()
    {
        waiting = true;
        yield return new WaitForSeconds(waitDuration);
        waiting = false;
        destination = RandomDestination();
    }

    private Vector3 RandomDestination()
    {
        Vector3 pos = new Vector3(Random.Range(0, Screen.width), Random.Range(0, Screen.height), 10f);
        return Camera.main.ScreenToWorldPoint(pos);
    }

    protected abstract Vector3 FilterMovement(Vector3 lastPos, Vector3 newPos);

    private bool ReachedDestination()
    {
        return ((transform.position - destination).sqrMagnitude < 0.5);
    }
}
