/*
 * When auto is set, waits delayFrameCount frames, loads the scene at index level asynchronously,
 * and shows its progress as a whole percent in loadText.
 */
using UnityEngine;
using System.Collections;

public class LoadLevel : MonoBehaviour
{
    public int level;
    public bool auto;
    public int delayFrameCount = 20;
    public TextMesh loadText;
    AsyncOperation asyncLoader;

    int framesPassed = 0;
    bool loadStarted = false;

	// Use this for initialization
	void Start ()
    {
        
	}

    IEnumerator LoadALevel(int level)
    {
        asyncLoader = Application.LoadLevelAsync(level);
        yield return asyncLoader;
    }

	// Update is called once per frame
	void Update ()
    {
        if (loadStarted && auto && loadText != null)
        {
            // A progress of 0.9 shows as "Loading... (90%)".
            loadText.text = string.Format("Loading... ({0:F0}%)", asyncLoader.progress * 100);
        }

        if (!loadStarted && auto)
        {
            // framesPassed only counts until the load starts, so the match happens once; with the
            // default of 20, loading begins on the 21st Update.
            if (framesPassed == delayFrameCount)
            {
                StartCoroutine(LoadALevel(level));
                loadStarted = true;
            }
            framesPassed++;
        }

	}
}
