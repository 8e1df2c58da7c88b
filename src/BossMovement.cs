/*
 * Moves a boss back and forth along a list of waypoint transforms and takes away one of its three
 * lives on each hit. Start places it on the first waypoint. Update eases it toward the current
 * target and, on arrival, steps the index forward to the end of the list and then back to the
 * start. After a hit the boss fades with an alpha tween and keeps its collider off for five
 * seconds, so it cannot be hit again during that time.
 */
using UnityEngine;
using System.Collections.Generic;
public class BossMovement : MonoBehaviour
{
    public GameObject waypointsObject;
    private float speed = 3f;
    private int waypointIndex = 1;
    List<Transform> vectorWaypoints;
    private int lives = 3;
    private bool goingBackwards = false;
    public GameObject ballController;
    public bool bossDestroyed = false;
    // Use this for initialization
    void Start()
    {
        if (GameManager.instance.currentLevel == 15)
        {
            waypointsObject = GameObject.Find("Boss1Waypoints");
        }
        else if (GameManager.instance.currentLevel == 15)
        {
            waypointsObject = GameObject.Find("Boss2Waypoints");
        }
        vectorWaypoints = waypointsObject.GetComponent<Waypoints>().waypoints;
        // The boss starts on waypoint 0 while waypointIndex starts at 1, so the list needs at least
        // two waypoints.
        transform.position = vectorWaypoints[0].position;
    }
    public void Hit(GameObject go)
    {
        lives--;
        if (lives <= 0)
        {
            bossDestroyed = true;
            Destroy(gameObject);
        }
        ballController.GetComponent<BallController>().ReloadBall();
        gameObject.GetComponent<TweenAlpha>().enabled = true;
        gameObject.GetComponent<TweenAlpha>().Reset();
        gameObject.GetComponent<BoxCollider>().enabled = false;
        Invoke("StopAlphaTween", 5f);
    }
    void StopAlphaTween()
    {
        gameObject.GetComponent<BoxCollider>().enabled = true;
        gameObject.GetComponent<TweenAlpha>().enabled = false;
    }
    // Update is called once per frame
    void Update()
    {
        float dist = Vector3.Distance(transform.position, vectorWaypoints[waypointIndex].position);
        if (dist > 0.0001)
        {
            // Dividing by the remaining distance makes each frame cover about speed times
            // deltaTime units, so the boss moves at a near-constant speed instead of slowing as it
            // nears the point.
            transform.position = Vector3.Lerp(transform.position, vectorWaypoints[waypointIndex].position, Time.deltaTime * speed / dist);
        }
        else
        {
            if ((vectorWaypoints.Count - 1 > waypointIndex) && goingBackwards == false)
            {
                waypointIndex++;
            }
            else
            {
                goingBackwards = true;
                if (waypointIndex > 0)
                {
                    waypointIndex--;

                }
                else
                {
                    goingBackwards = false;
                }
            }
        }
    }
}
