using UnityEngine;
using Cinemachine;
using UnityEngine.SceneManagement;

/// <summary>
/// Start and Update are both empty, so this component adds no behaviour.
/// </summary>
public class Checkpoint : MonoBehaviour
{
    private void Start()
    {
    }


    // Update is called once per frame
    void Update()
    {

    }

}
