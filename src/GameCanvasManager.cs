using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The level's canvas: the lights left, and the win and lose panels.
/// </summary>
public class GameCanvasManager : MonoBehaviour
{
    public static GameCanvasManager Instance;
    public TextMeshProUGUI lightsText;
    public GameObject winPanel;
    public GameObject losePanel;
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

    public void InitGameCanvasManager()
    {
        winPanel.SetActive(false);
        losePanel.SetActive(false);
        lightsText.text = GameManager.Instance.amountOfLights.ToString();
    }

    public void UpdateLightTextWithAnimation()
    {
        lightsText.text = GameManager.Instance.amountOfLights.ToString();
        lightsText.transform.DOKill();
        lightsText.transform.localScale = Vector3.one;
        lightsText.transform.DOScale(1.3f, 0.1f).SetLoops(2, LoopType.Yoyo);
    }

    public void ShowLose()
    {
        losePanel.SetActive(true);
    }

    /// <summary>
    /// The final level has no next one, so its win goes to the credits.
    /// </summary>
    public void ShowWin()
    {
        if (GameManager.Instance.isFinalLevel)
        {
            SceneManager.LoadScene("Credits");
        }
        else
        {
            winPanel.SetActive(true);
        }
    }
}
