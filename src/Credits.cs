/*
 * Fills the results screen: shows the player's death count from GameData beside a fixed comparison
 * count, turns on exactly one of the win, lose or tie panels with its text blinking toward white,
 * and starts a dance animation. The restart handler only prints and clears GameData.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;

public class Credits : MonoBehaviour
{

    public int selritraDeathCount = 10;
    public TextMeshProUGUI deathCount;
    public TextMeshProUGUI selritraDeathCountText;
    public int danceToPlay = 1; //decides which dance the player should perform, 1 or 2
    public GameObject youWinPanel;
    public GameObject selritraWinPanel;
    public GameObject tiePanel;

    public Animator playerAnimator;

    public Image retryButton;
    // Start is called before the first frame update
    void Start()
    {

        deathCount.text = GameData.Instance.GetDeathCount().ToString();
        selritraDeathCountText.text = selritraDeathCount.ToString();
        tiePanel.SetActive(false);
        selritraWinPanel.SetActive(false);
        youWinPanel.SetActive(false);
        // Fewer deaths than selritraDeathCount wins, more loses, and an equal count ties.
        if (GameData.Instance.GetDeathCount() < selritraDeathCount)
        {
            // The panel colour is copied here but green overwrites it, so a win always gives a
            // green retry button; e.g. 7 deaths against 10 land in this branch.
            retryButton.color = youWinPanel.GetComponent<TextMeshProUGUI>().color;
            youWinPanel.SetActive(true);
            // The text tweens to white over 0.2 s and back, looping forever.
            youWinPanel.GetComponent<TextMeshProUGUI>().DOColor(Color.white, 0.2f).SetLoops(-1, LoopType.Yoyo);
            retryButton.color = Color.green;

        }
        else if (GameData.Instance.GetDeathCount() > selritraDeathCount)
        {
            retryButton.color = selritraWinPanel.GetComponent<TextMeshProUGUI>().color;
            selritraWinPanel.SetActive(true);
            selritraWinPanel.GetComponent<TextMeshProUGUI>().DOColor(Color.white, 0.2f).SetLoops(-1, LoopType.Yoyo);


        }
        else
        {
            retryButton.color = tiePanel.GetComponent<TextMeshProUGUI>().color;
            tiePanel.SetActive(true);
            tiePanel.GetComponent<TextMeshProUGUI>().DOColor(Color.white, 0.2f).SetLoops(-1, LoopType.Yoyo);
        }

        // danceToPlay 2 fires the trigger Dance2.
        playerAnimator.SetTrigger("Dance" + danceToPlay);

    }

    public void OnClickRestart()
    {
        print("restart game");
        GameData.Instance.ClearData();
    }
}
