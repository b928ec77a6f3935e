using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loops the object through pointsParent's children in order and back to the first, drawing the
/// path with a LineRenderer.
/// </summary>
public class MovePoints : MonoBehaviour
{
    //the parent for all the points
    public Transform pointsParent;

    //array to hold the points locations
    private Vector3[] points;

    //move in the direction of the next index
    private int targetIndex;

    //speed of movement
    public float speed;
    //renderer for the path
    public LineRenderer pathRenderer;
    public float delayBeforeStart;
    public float delayBetweenPoints;

    //get all the points and add them to the array
    void Start()
    {
        //if the speed is 0 or the points parent isn't filled in, hide the path
        if (speed == 0 || pointsParent == null || pointsParent.childCount == 0)
        {
            if (pathRenderer != null)
            {
                pathRenderer.gameObject.SetActive(false);
            }
        }
        else
        {
            //activate the component
            this.enabled = true;

            //initialize the array of points
            points = new Vector3[pointsParent.childCount + 1];

            //add all the points
            for (int i = 0; i < pointsParent.childCount; i++)
            {
                points[i] = pointsParent.GetChild(i).position;
            }

            //add the final point to make it go back to the start
            points[points.Length - 1] = pointsParent.GetChild(0).position;
            StartCoroutine(UpdateLine());
            StartCoroutine(MoveOnPath());
        }
    }

    //make the object move in direction of a next point in the array
    IEnumerator MoveOnPath()
    {
        if (delayBeforeStart>0f)
        {
            yield return new WaitForSeconds(delayBeforeStart);
        }
        while (targetIndex < points.Length)
        {
            //move towards the next targetindex with a certain speed
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, points[targetIndex], Time.deltaTime * speed);

            //if we are at the target index, toggle it
            if (transform.localPosition == points[targetIndex])
            {
                if (delayBetweenPoints>0f)
                {
                    yield return new WaitForSeconds(delayBetweenPoints);
                }
                // The modulo wrap keeps the loop running forever.
                targetIndex = (targetIndex + 1) % points.Length;
                
            }
            yield return null;
        }
    }
    IEnumerator UpdateLine()
    {
        if (pathRenderer != null)
        {
            //remove the parent for correct rotation
            pathRenderer.transform.parent = null;

            yield return null;

            //reset position
            pathRenderer.transform.position = Vector3.zero;

            //update positions in lineRenderer
            pathRenderer.positionCount = points.Length;
            pathRenderer.SetPositions(points);
        }
    }
    
}
