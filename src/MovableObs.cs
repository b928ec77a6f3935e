/*
 * Moves objectToMove back and forth between its start position and a point distance units away,
 * pausing at each end. Awake picks the direction, either a world axis or, with isLocalMovement,
 * the rigidbody's or the object's own axis. It then shifts the object by offset and starts Move.
 * Move steps toward the current end point each frame, through the Rigidbody when one is set, and
 * can vary speed along an easing curve.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MovableObs : MonoBehaviour
{
    public float distance = 5f;
    public float speed = 3f;
    public float delayTimeOut = 1f;
    public float delayTimeIn = 1f;
    public float inNoiseRangeUpper = 3f;
    public bool isLocalMovement;
    public ObstacleMoveDir direction;
    float speedDefault;

    public float offset;
    Vector3 startPos;
    Vector3 targetPos;
    Vector3[] points = new Vector3[2];
    public float delayBeforeStart;
    public float inNoiseRangeLow;
    private float currentTimer;
    public Transform objectToMove;
    public Rigidbody myRigidBody;

    public bool isMoveByEase;
    public float easeStrength = 2f;
    public EasingFunction.Ease chosenEaseType;
    void Awake()
    {
        // Both end points come from the position before offset is applied. The offset therefore
        // only changes where the object starts, and its first leg heads back to this start point.
        startPos = objectToMove.position;
        points[0] = startPos;
        // Adds a random amount between inNoiseRangeLow and inNoiseRangeUpper to the pause at the
        // start point, once per instance. For example, 1 plus a roll of 2.4 gives a 3.4 second
        // pause.
        delayTimeIn += Random.Range(inNoiseRangeLow, inNoiseRangeUpper);
        var distDirection = Vector3.forward;
        switch (direction)
        {
            case ObstacleMoveDir.FORWARD:
                distDirection = Vector3.forward;
                if (isLocalMovement)
                {
                    // With isLocalMovement, the rigidbody's axes are used in preference to
                    // objectToMove's axes.
                    if (myRigidBody != null)
                    {
                        distDirection = myRigidBody.transform.forward;
                    }
                    else
                    {
                        distDirection = objectToMove.forward;
                    }
                }
                break;
            case ObstacleMoveDir.BACKWARD:
                distDirection = Vector3.back;
                if (isLocalMovement)
                {
                    if (myRigidBody != null)
                    {
                        distDirection = myRigidBody.transform.forward * -1f;
                    }
                    else
                    {
                        distDirection = objectToMove.forward * -1f;
                    }
                }
                break;
            case ObstacleMoveDir.LEFT:
                distDirection = Vector3.left;
                if (isLocalMovement)
                {
                    if (myRigidBody != null)
                    {
                        distDirection = myRigidBody.transform.right * -1f;
                    }
                    else
                    {
                        distDirection = objectToMove.right * -1f;
                    }
                }
                break;
            case ObstacleMoveDir.RIGHT:
                distDirection = Vector3.right;
                if (isLocalMovement)
                {
                    if (myRigidBody != null)
                    {
                        distDirection = myRigidBody.transform.right;
                    }
                    else
                    {
                        distDirection = objectToMove.transform.right;

                    }
                }
                break;
            case ObstacleMoveDir.UP:
                distDirection = Vector3.up;
                if (isLocalMovement)
                {
                    if (myRigidBody != null)
                    {
                        distDirection = myRigidBody.transform.up;
                    }
                    else
                    {
                        distDirection = objectToMove.up;
                    }
                }
                break;
            case ObstacleMoveDir.DOWN:
                distDirection = Vector3.down;
                if (isLocalMovement)
                {
                    if (myRigidBody != null)
                    {
                        distDirection = myRigidBody.transform.up * -1f;
                    }
                    else
                    {
                        distDirection = objectToMove.up * -1f;
                    }
                }
                break;
        }
        objectToMove.position += distDirection * offset;

        // Example: start (0,0,0), direction RIGHT and distance 5 give a target of (5,0,0).
        targetPos = startPos + distDirection * distance;

        points[1] = targetPos;

        // The path length is used to normalise the remaining distance for the easing input.
        totalDistance = Vector3.Distance(points[0], points[1]);
        speedDefault = speed;
        StartCoroutine(Move());
    }
    int targetIndex;
    float totalDistance;
    IEnumerator Move()
    {
        if (delayBeforeStart > 0f)
        {
            yield return new WaitForSeconds(delayBeforeStart);
        }
        while (true)
        {
            if (targetIndex < points.Length)
            {
                if (isMoveByEase)
                {
                    // The ease input is the remaining distance divided by the path length: 1 right
                    // after leaving a point and 0 on arrival. The curve maps it between
                    // speedDefault/easeStrength and speedDefault. For example, speed 3, strength 2
                    // and the halfway point give the curve's value at 0.5 between 1.5 and 3.
                    speed = EasingFunction.GetEasingFunction(chosenEaseType).Invoke(speedDefault / easeStrength, speedDefault, Vector3.Distance(objectToMove.position, points[targetIndex]) / totalDistance);
                }
                // MoveTowards stops exactly on the point without overshooting, which lets the
                // exact comparison below detect arrival.
                var newPos = Vector3.MoveTowards(objectToMove.position, points[targetIndex], (Time.deltaTime) * speed);
                if (myRigidBody != null)
                {
                    myRigidBody.MovePosition(newPos);
                }
                else
                {
                    objectToMove.position = newPos;
                }
                // Waits delayTimeIn at the start point and delayTimeOut at the far point, then
                // flips targetIndex between 0 and 1.
                if (objectToMove.position == points[targetIndex])
                {
                    //idle for a bit
                    if (targetIndex == 0)
                    {
                        yield return new WaitForSeconds(delayTimeIn);
                    }
                    else
                    {
                        yield return new WaitForSeconds(delayTimeOut);
                    }
                    //toggle the pointIndex
                    targetIndex = (targetIndex + 1) % points.Length;
                }
            }
            yield return null;
        }
    }
}
public enum ObstacleMoveDir
{
    FORWARD,
    BACKWARD,
    LEFT,
    RIGHT,
    UP,
    DOWN
}
