/*
 * Scene singleton that drives the player's visuals: the run animation, light switching, the death
 * break-apart and the win dance. While playing, Update mirrors GameManager's light state through
 * ToggleCandle, which fades between the directional light and the candle. GameManager calls Die
 * and Win. Die stops the character controller and throws the body parts and the light stick as
 * physics objects with a camera shake. Win disables movement and this component and triggers the
 * dance.
 */
using Cinemachine;
using DG.Tweening;
using MenteBacata.ScivoloCharacterControllerDemo;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public static PlayerController Instance;
    bool isPlayerMoving;

    [Header("Light Refs")]
    public Light myDirectionalLight;
    public Light myCandleLight;
    public Light myCandleLowLight;
    public Transform lightEffect;
    public Transform lightStick;
    Rigidbody lightStickRb;

    [Header("Light Data")]
    float myDirectionalLightDefaultIntensity;
    float myCandleLightDefaultIntensity;
    float defaultCandleYPos;
    float lightEffectDefaultScale;

    [Header("Other Refs")]
    public Animator myAnimator;
    public Transform camerasParent;
    public CinemachineVirtualCamera myFollowVcam;
    public List<Collider> bodyPartsColliders;
    List<Rigidbody> bodyPartsRb;
    public GameObject myCharacterMeshParent;

    [Header("Win Refs")]
    public GameObject cameraRenderTexture;
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            // The camera rig is unparented so it keeps its own transform instead of moving with
            // the player object.
            camerasParent.parent = null;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    void Start()
    {
        myDirectionalLightDefaultIntensity = myDirectionalLight.intensity;
        myCandleLightDefaultIntensity = myCandleLight.intensity;
        myDirectionalLight.transform.parent = null;
        defaultCandleYPos = myCandleLight.transform.position.y;
        lightEffectDefaultScale = lightEffect.localScale.x;
        lightStickRb = lightStick.GetComponent<Rigidbody>();

        // Starts in directional mode. This call only acts if the directional light's object is
        // inactive.
        ToggleCandle(false);

        //body parts rb and false check
        bodyPartsRb = new List<Rigidbody>();
        // Each collider needs a Rigidbody on the same object. bodyPartsRb keeps the same index as
        // bodyPartsColliders, and the parts stay inactive until death.
        for (int i = 0; i < bodyPartsColliders.Count; i++)
        {
            bodyPartsRb.Add(bodyPartsColliders[i].GetComponent<Rigidbody>());
            bodyPartsRb[i].gameObject.SetActive(false);
        }
    }
    private void Update()
    {
        // Calling ToggleCandle every frame only has an effect when the mode actually changes,
        // because of its guards.
        if(GameManager.Instance.currentGameState == GameState.PLAYING)
        {
            switch (GameManager.Instance.currentLightState)
            {
                case LightState.DIRECTIONAL:
                    ToggleCandle(false);
                    break;
                case LightState.CANDLE:
                    ToggleCandle(true);
                    break;
            }
        }
    }
    public void PlayerStopped()
    {
        if(isPlayerMoving)
        {
            myAnimator.SetBool("IsRunning", false);
            isPlayerMoving = false;
        }
    }
    public void PlayerStartedToMove()
    {
        if(!isPlayerMoving)
        {
            myAnimator.SetBool("IsRunning", true);
            isPlayerMoving = true;
        }
    }
    void ToggleCandle(bool isOn)
    {
        // Switches to the candle only when neither candle light is showing. While the low candle
        // is active, the normal candle is not brought back here.
        if (isOn && !myCandleLight.gameObject.activeInHierarchy && !myCandleLowLight.gameObject.activeInHierarchy)
        {
            // Killing running tweens first stops a half-finished fade from the previous switch
            // from overriding this one.
            myCandleLight.DOKill();
            myDirectionalLight.DOKill();
            myDirectionalLight.DOIntensity(0f, 0.1f).OnComplete(() =>
            {
                myDirectionalLight.gameObject.SetActive(false);
            });
            DeactivateLowCandle();
            myCandleLight.gameObject.SetActive(true);
            myCandleLight.DOIntensity(myCandleLightDefaultIntensity, 0.1f);
            myCandleLight.intensity = myCandleLightDefaultIntensity;
            lightEffect.DOScale(0.1f, 0.1f).OnComplete(() =>
            {
            });
        }
        else if(!isOn && !myDirectionalLight.gameObject.activeInHierarchy)
        {
            // Runs only when the directional light's object is inactive, so repeated calls while
            // it is on do nothing.
            myDirectionalLight.DOKill();
            myCandleLight.DOKill();
            DeactivateLowCandle();
            myDirectionalLight.gameObject.SetActive(true);
            myDirectionalLight.DOIntensity(myDirectionalLightDefaultIntensity, 0.1f);
            myCandleLight.DOIntensity(0f,0.1f).OnComplete(() =>
            {
                myCandleLight.gameObject.SetActive(false);
            });
            lightEffect.DOScale(lightEffectDefaultScale, 0.1f).OnComplete(() =>
            {

            });
        }
    }
    public void ActivateLowCandle()
    {
        myCandleLight.gameObject.SetActive(false);
        myCandleLowLight.gameObject.SetActive(true);
    }
    public void DeactivateLowCandle()
    {
        myCandleLowLight.gameObject.SetActive(false);
    }
    public void Die()
    {
        // Disabling the SimpleCharacterController component stops its per-frame updates before the
        // body is thrown apart.
        SimpleCharacterController.Instance.enabled = false;
        StartCoroutine(ExplodeCR());
        // Update no longer switches lights here, because GameManager has already set LOSE, so the
        // fade back to directional light is requested directly.
        ToggleCandle(false);
    }
    IEnumerator ExplodeCR()
    {

        //remove light stick from character
        lightStick.SetParent(null);
        StartCoroutine(MakeShake(myFollowVcam, 4f));
        myAnimator.enabled = false;
        for (int i = 0; i < bodyPartsRb.Count; i++)
        {
            bodyPartsRb[i].gameObject.SetActive(true);
            bodyPartsRb[i].transform.parent = null;
            bodyPartsRb[i].isKinematic = false;
            // Gives an upward speed of 6 plus random integer offsets. The integer Random.Range
            // excludes its maximum, so x and z fall in -3..2 and y in -1..0. Torque uses -10..9
            // times 5.
            bodyPartsRb[i].velocity = Vector3.up * 6f + new Vector3(Random.Range(-3, 3), Random.Range(-1, 1), Random.Range(-3, 3));
            bodyPartsRb[i].AddTorque(new Vector3(Random.Range(-10, 10) * 5, Random.Range(-10, 10) * 5, Random.Range(-10, 10) * 5));
        }
        lightStickRb.transform.parent = null;
        lightStickRb.isKinematic = false;
        lightStickRb.velocity = Vector3.up * 6f + new Vector3(Random.Range(-3, 3), Random.Range(-1, 1), Random.Range(-3, 3));
        lightStickRb.AddTorque(new Vector3(Random.Range(-10, 10) * 5, Random.Range(-10, 10) * 5, Random.Range(-10, 10) * 5));
        myCharacterMeshParent.SetActive(false);
        // Colliders are enabled a tenth of a second later, after the parts have started to move
        // apart.
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < bodyPartsColliders.Count; i++)
        {
            bodyPartsColliders[i].enabled = true;
        }
        lightStick.GetComponent<Collider>().enabled = true;
    }

    public void Win()
    {
        SimpleCharacterController.Instance.enabled = false;
        this.enabled = false;

        myAnimator.SetBool("IsRunning", false);
        // The trigger name comes from GameManager.danceToTrigger, so 2 gives Dance2. GameManager
        // passes the same number to the win music.
        myAnimator.SetTrigger("Dance" + GameManager.Instance.danceToTrigger.ToString());

        cameraRenderTexture.SetActive(true);
        myCandleLight.gameObject.SetActive(false);
        myCandleLowLight.gameObject.SetActive(false);
        
        lightStick.gameObject.SetActive(false); 
    }
    IEnumerator MakeShake(CinemachineVirtualCamera theCamera, float strength)
    {
        CinemachineBasicMultiChannelPerlin playerCameraNoise = theCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        // Raises the Perlin noise amplitude to the given strength for 0.4 seconds and then resets
        // it to zero. The virtual camera must have a Basic Multi Channel Perlin component.
        playerCameraNoise.m_AmplitudeGain = strength;
        yield return new WaitForSeconds(0.4f);
        playerCameraNoise.m_AmplitudeGain = 0f;
    }
}
