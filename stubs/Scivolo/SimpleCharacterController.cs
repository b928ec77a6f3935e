// Stand-in for the Scivolo demo character controller: the player's movement. While any key is held
// it runs the player forward in candlelight; with hands off the player stops in daylight.
using UnityEngine;

namespace MenteBacata.ScivoloCharacterControllerDemo
{
    public class SimpleCharacterController : MonoBehaviour
    {
        public static SimpleCharacterController Instance;
        public float moveSpeed = 3f;

        void Awake()
        {
            Instance = this;
        }

        void Update()
        {
            if (Input.anyKey)
            {
                transform.position += transform.forward * moveSpeed * Time.deltaTime;
                PlayerController.Instance.PlayerStartedToMove();
                GameManager.Instance.ChangeLightState(LightState.CANDLE);
            }
            else
            {
                PlayerController.Instance.PlayerStopped();
                GameManager.Instance.ChangeLightState(LightState.DIRECTIONAL);
            }
        }
    }
}
