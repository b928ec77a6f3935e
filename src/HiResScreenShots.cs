/*
 * Capture helper kept across scene loads as a singleton. Space toggles Time.timeScale between 0
 * and 1 to freeze the game. T writes a PNG of the active scene into Resources/Level Images, and S
 * writes a numbered JPG at the root of the data path. Each capture runs as a coroutine that waits
 * for end of frame, so ReadPixels reads a fully rendered frame buffer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.IO;
using UnityEngine.Rendering;

public class HiResScreenShots : MonoBehaviour
{
    private int screenshotCount = 1;
    public bool isPauseGame;
    public static HiResScreenShots Instance { get; private set; }


    private void Awake()
    {
        // First we check if there are any other instances conflicting
        if (Instance)
        {
            // If that is the case, we destroy other instances
            Destroy(gameObject);
            return;
        }

        // Here we save our singleton instance
        Instance = this;

        // Furthermore we make sure that we don't destroy between scenes (this is optional)
        if (transform.parent == null)
        {
            DontDestroyOnLoad(gameObject);
        }
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Any non-zero time scale counts as running and is set to 0, so a second press always
            // restores exactly 1.
            if (Time.timeScale != 0f)
            {
                Time.timeScale = 0f;
            }
            else
            {
                Time.timeScale = 1f;
            }
        }
    }

    void LateUpdate()
    {

        if (Input.GetKeyDown("t"))
        {
            StartCoroutine(captureScreenshot());
            screenshotCount++;
        }
        else if (Input.GetKeyDown("s"))
        {
            StartCoroutine(captureScreenshotStore());
            screenshotCount++;
        }
    }
    IEnumerator captureScreenshot()
    {
        // The tutorial canvas and background are hidden before the level image is taken, and
        // nothing here turns them back on.
        GameObject tutorialObject = GameObject.Find("Canvas Tutorial");
        if (tutorialObject != null)
        {
            tutorialObject.SetActive(false);
        }
        GameObject backgroundObject = GameObject.Find("Background");
        if (backgroundObject != null)
        {
            backgroundObject.SetActive(false);
        }
        Debug.LogWarning("starting to take screenshot LEVELS");
        // Two end-of-frame waits make sure a whole frame has been rendered without the hidden
        // objects before the pixels are read.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        string filename = Application.dataPath + "/Resources/Level Images/" + SceneManager.GetActiveScene().name + "_Frame.png";
        // The texture matches the screen size so the whole frame is read, and it is destroyed
        // after encoding to release its memory.
        Texture2D screenTexture = new Texture2D(Screen.width, Screen.height);
        screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenTexture.Apply();
        byte[] bytes = screenTexture.EncodeToPNG();
        File.WriteAllBytes(filename, bytes);
        Destroy(screenTexture);
        print("screenshot done");
    }
    IEnumerator captureScreenshotStore()
    {
        // The number is read from PlayerPrefs rather than from the in-memory count, so file
        // numbering keeps rising across sessions. For example, a stored 4 gives 5 in the name.
        screenshotCount = PlayerPrefs.GetInt("Screenshot", 0);
        screenshotCount++;
        PlayerPrefs.SetInt("Screenshot", screenshotCount);
        Debug.Log("starting to take screenshot");
        yield return new WaitForEndOfFrame();
        // Example: scene Level3, count 5 and a 1080 by 1920 screen give Level3_5_1080X1920.jpg.
        string filename = Application.dataPath + "/" +
            SceneManager.GetActiveScene().name + "_" + screenshotCount + "_" + Screen.width + "X" +Screen.height +".jpg";
        Texture2D screenTexture = new Texture2D(Screen.width, Screen.height);
        print(screenTexture.format);
        screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenTexture.Apply();
        byte[] bytes = screenTexture.EncodeToJPG();
        File.WriteAllBytes(filename, bytes);
        Destroy(screenTexture);
        print("screenshot store done");
    }
}
