using UnityEngine;

/// <summary>
/// Spins at rotateVector times speed degrees per second in local or world space; isActive can pause
/// it.
/// </summary>
public class Rotator : MonoBehaviour
{
    public Vector3 rotateVector;
    public float speed;
    public bool selfRotation;
    public bool isActive = true;

    // Start is called before the first frame update
    void Start()
    {
        //disable the component when there is no speed
        if (speed==0f)
        {
            enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isActive)
        {
            if (selfRotation)
            {
                transform.Rotate(rotateVector * speed * Time.deltaTime,Space.Self);
            }
            else
            {
                transform.Rotate(rotateVector * speed * Time.deltaTime,Space.World);
            }
        }

    }
}
