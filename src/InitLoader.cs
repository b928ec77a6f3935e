/*
 * Loading screen that additively loads the saved level scene while showing a percentage bar.
 * Update runs a timed fake progress over maxLoadTime seconds, and the coroutine shows the real
 * load progress only after that passes 98%. When the load is done, a 1.5 second tween finishes the
 * bar and then unloads the scene at build index 0.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InitLoader : MonoBehaviour
{
    public TextMeshProUGUI loadingText;
    public Image loadingFiller;

    // Start is called before the first frame update
    void Start()
    {
        loadingFiller.fillAmount = 0f;
        loadingText.text = "0%";
        StartCoroutine(LoadSceneAsync());
    }

    IEnumerator LoadSceneAsync()
    {
        yield return new WaitForEndOfFrame();  //It is needed so that any Awake and Start methods execute for objects in the current scene before we unload it

        // Falls back to Level1 when the saved level cannot be loaded. For example, saved level 4
        // loads Level4 when the check allows it.
        string sceneName = "Level1";
        if (ScenesManagerLoader.Instance.CheckIfLevelCanBeLoaded(GameData.Instance.GetCurrentLevel()))
        {
            sceneName = "Level" + GameData.Instance.GetCurrentLevel().ToString();
        }
        AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
        while (!asyncOperation.isDone)
        {
            if (fakeloadComplete)
            {
                // The value is shown unrounded here, so the text can show fractional percentages.
                loadingText.text = asyncOperation.progress * 100f + "%";
                loadingFiller.fillAmount = asyncOperation.progress;
            }
            yield return null;
        }
        // Tweens the fake timer from its current value up to maxLoadTime over 1.5 seconds. For
        // example, a timer stopped at 3.5 of 7 makes the bar climb from 50% to 100% before the
        // unload.
        DOTween.To(() => timeSinceLoadStart, x => timeSinceLoadStart = x, maxLoadTime, 1.5f)
                    .OnUpdate(delegate
                    {
                        var progress = timeSinceLoadStart / maxLoadTime;
                        loadingFiller.fillAmount = progress;
                        loadingText.text = Mathf.RoundToInt(progress * 100f) + "%";
                    })
                    .OnComplete(delegate ()
                    {
                        SceneManager.UnloadSceneAsync(0);
                    });
    }
    private bool fakeloadComplete;
    private float maxLoadTime = 7f;
    private float timeSinceLoadStart;
    private void Update()
    {
        if (!fakeloadComplete)
        {
            if (timeSinceLoadStart < maxLoadTime)
            {
                timeSinceLoadStart += Time.deltaTime;
                if (timeSinceLoadStart > maxLoadTime)
                {
                    timeSinceLoadStart = maxLoadTime;
                }
            }
            var progress = timeSinceLoadStart / maxLoadTime;
            // Past 98%, about 6.86 of 7 seconds, the fake bar stops updating and the coroutine's
            // real progress takes over the display.
            if (progress > 0.98)
            {
                fakeloadComplete = true;
            }
            loadingFiller.fillAmount = progress;
            loadingText.text = Mathf.Round(progress * 100f) + "%";
        }
    }
}
