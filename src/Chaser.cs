/*
 * Drives an enemy that freezes under the directional light and chases the player under the candle
 * light, reading both states from GameManager every frame. It locks on once the player comes
 * within range. Hitting an obstacle kills it and swaps its animated mesh for loose physics body
 * parts that burst apart. Touching the player while a key is held loses the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;
using UnityEngine.SceneManagement;

public class Chaser : MonoBehaviour
{
    [Header("Chaser Stats")]
    public float detectRange = 5f;
    public float chaseSpeed = 5f;
    /// <summary>
    /// Seconds the chaser waits before moving; Freeze resets the timer, so every switch back to
    /// candle light restarts this pause.
    /// </summary>
    private float delayRun = .25f;

    [Header("Other Refs")]
    public Animator myAnimator;

    /// <summary>
    /// Each collider must carry a Rigidbody; Start fills bodyPartsRb in the same order, so index i
    /// names one part in both lists.
    /// </summary>
    public List<Collider> bodyPartsColliders;
    List<Rigidbody> bodyPartsRb;

    public GameObject myCharacterMeshParent;
    public Collider[] myMainColliders;
    public Rigidbody myMainRb;

    /// <summary>
    /// Set once within detectRange and never cleared, so afterwards the chaser follows at any
    /// distance.
    /// </summary>
    private bool isDetectedPlayer = false;

    private Quaternion _lookRotation;
    private Vector3 _direction;


    private bool isDead;
    private float currentDelayRunTimer = 0f;
    void Start()
    {
        bodyPartsRb = new List<Rigidbody>();
        for (int i = 0; i < bodyPartsColliders.Count; i++)
        {
            bodyPartsRb.Add(bodyPartsColliders[i].GetComponent<Rigidbody>());
            bodyPartsRb[i].gameObject.SetActive(false);
        }
    }


    void OnTriggerEnter(Collider other)
    {
        if (isDead)
            return;
        // Contact with the player ends the game only while a key is held.
        if (other.CompareTag("Player") && Input.anyKey)
        {//die by player
            GameManager.Instance.Lose();
        }
        else if (other.CompareTag("Obstacle"))
        {//killed by obstacle
            Die();
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (GameManager.Instance.currentGameState == GameState.PLAYING && !isDead)
        {

            switch (GameManager.Instance.currentLightState)
            {
                case LightState.DIRECTIONAL: //frezz that lil' monkey
                    Freeze();
                    break;
                case LightState.CANDLE: //chase that player
                    ChasePlayer();
                    break;
                default:
                    break;
            }
        }

    }


    public void Freeze()
    {
        // Zero animator speed and velocities hold the pose and stop physics drift.
        currentDelayRunTimer = 0f;
        myAnimator.speed = 0f;
        myMainRb.velocity = Vector3.zero;
        myMainRb.angularVelocity = Vector3.zero;
        return;
    }

    public void ChasePlayer()
    {
        //Chase only when first detected and move forwards, because the director light is directly above him
        if (!isDetectedPlayer && Vector3.Distance(transform.position, PlayerController.Instance.transform.position) <= detectRange)
        {
            isDetectedPlayer = true;
        }
        if (isDetectedPlayer)
        {
            currentDelayRunTimer += Time.deltaTime;
            if (currentDelayRunTimer >= delayRun)
            {//move once its time has passed
                // Distance per frame, e.g. 5 × 0.02 s = 0.1 units; MoveTowards never passes the
                // target.
                float step = chaseSpeed * Time.deltaTime;
                transform.position = Vector3.MoveTowards(transform.position, PlayerController.Instance.transform.position, step);


                //look at player
                _direction = (PlayerController.Instance.transform.position - transform.position).normalized;
                _lookRotation = Quaternion.LookRotation(_direction);
                // At 60 fps the factor is about 6 and Unity clamps it to 1, so the chaser faces
                // the player fully on each moving frame.
                transform.rotation = Quaternion.Slerp(transform.rotation, _lookRotation, Time.deltaTime * 360);
            }
            myAnimator.speed = 1f;
        }
    }

    public void Die()
    {
        AudioManager.sharedInstance.PlayDeath();
        // isDead stops Update and OnTriggerEnter; disabling the main colliders ends further
        // contacts.
        isDead = true;
        for (int i = 0; i < myMainColliders.Length; i++)
        {
            myMainColliders[i].enabled = false;
        }
        StartCoroutine(ExplodeCR());
    }

    IEnumerator ExplodeCR()
    {
        myAnimator.enabled = false;

        for (int i = 0; i < bodyPartsRb.Count; i++)
        {
            bodyPartsRb[i].gameObject.SetActive(true);
            bodyPartsRb[i].transform.parent = null;//children become independent
            bodyPartsRb[i].isKinematic = false;
            // Integer Random.Range excludes its maximum, so x and z run from −3 to 2, y from −1 to
            // 0, and torque components from −50 to 45.
            bodyPartsRb[i].velocity = Vector3.up * 6 + new Vector3(Random.Range(-3, 3), Random.Range(-1, 1), Random.Range(-3, 3));
            bodyPartsRb[i].AddTorque(new Vector3(Random.Range(-10, 10) * 5, Random.Range(-10, 10) * 5, Random.Range(-10, 10) * 5));

        }

        myCharacterMeshParent.SetActive(false);


        // Parts fly apart for 0.1 s before their colliders are switched on.
        yield return new WaitForSeconds(.1f);
        for (int i = 0; i < bodyPartsColliders.Count; i++)
        {
            bodyPartsColliders[i].enabled = true;

        }
    }

}
