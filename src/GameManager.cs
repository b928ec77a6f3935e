/*
 * Holds the level's shared state as a scene singleton: the play state and the light mode with its
 * limited budget. Start stops music, initialises the canvas and enters PLAYING, and
 * PlayerController reads currentLightState every frame to switch its lights. Win and Lose both
 * require PLAYING, so whichever fires first ends the level and later calls do nothing; each then
 * shows its panel after a DOTween delay.
 */
using DG.Tweening;
using UnityEngine;


public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public GameState currentGameState;
    [Header("Level stats")]
    public bool isAllowLightChange = true;
    /// <summary>
    /// Number of switches from directional light to candle that are still allowed in this level.
    /// </summary>
    public int amountOfLights = 10;
    public float delayBeforeWin = 1f;
    public float delayBeforeLose = 1f;
    public int danceToTrigger = 1;
    [HideInInspector]
    public LightState currentLightState;
    public bool isFinalLevel;
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void Start()
    {
        AudioManager.sharedInstance.StopMusic();
        GameCanvasManager.Instance.InitGameCanvasManager();
        currentGameState = GameState.PLAYING;
    }

    public void ChangeLightState(LightState val)
    {
        if (isAllowLightChange)
        {
            if (amountOfLights > 0)
            {
                // Only the DIRECTIONAL to CANDLE switch spends a light, and switching back is
                // free. Example: with 1 left, going to CANDLE leaves 0, and the next request
                // changes no state.
                if (currentLightState == LightState.DIRECTIONAL && val == LightState.CANDLE)
                {
                    amountOfLights--;
                    GameCanvasManager.Instance.UpdateLightTextWithAnimation();
                }
                currentLightState = val;
            }
            else
            {
                // With the budget at zero the light state stays as it is, and a request for
                // DIRECTIONAL shows the player's low candle instead.
                if (val == LightState.DIRECTIONAL)
                {
                    PlayerController.Instance.ActivateLowCandle();
                }
            }
        }

    }

    public void Lose()
    {
        if (currentGameState == GameState.PLAYING)
        {
            currentGameState = GameState.LOSE;
            GameData.Instance.IncrementDeath();
            AudioManager.sharedInstance.PlayDeath();
            PlayerController.Instance.Die();
            DOVirtual.DelayedCall(delayBeforeLose, () =>
            {
                GameCanvasManager.Instance.ShowLose();
            });
        }
    }

    public void Win()
    {
        if (currentGameState == GameState.PLAYING)
        {
            currentGameState = GameState.WIN;
            PlayerController.Instance.Win();
            GameData.Instance.IncrementCurrentLevel();
            DOVirtual.DelayedCall(delayBeforeWin, () =>
            {
                AudioManager.sharedInstance.PlayBgMusic(danceToTrigger);
                GameCanvasManager.Instance.ShowWin();
            });
        }
    }

}
public enum GameState
{
    PLAYING,
    WIN,
    LOSE
}
public enum LightState
{
    DIRECTIONAL,
    CANDLE
}
