/*
 * Title-screen intro: the title and play button are hidden at start, then after one second both
 * grow to full size. mapScene loads the map scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class sceneManager : MonoBehaviour {

	public GameObject playButton;
	public GameObject background;
	public GameObject gameTitle;
	float duration = 1f;
	float smoothness = 0.02f;
	private loadScreen loadSceenScript;

    private void Awake()
    {
		gameTitle.transform.localScale = new Vector3(0f, 0f, 0f);
		playButton.transform.localScale = new Vector3(0f, 0f, 0f);
	}

    // Use this for initialization
    void Start () {
		StartCoroutine(enlargeTargets(1.0f));
	}
		

    IEnumerator enlargeTargets(float waitSec)
    {
        yield return new WaitForSeconds(waitSec);
        float progress = 0;
        // 0.02 / 1 gives 50 steps, one every 0.02 s, so the growth lasts about one second.
        float increment = smoothness / duration;
        while (progress < 1)
        {
            // Lerps from the current scale with a rising t, so each step closes a larger share of
            // the remaining gap, ending at or very near a scale of 1.
            gameTitle.transform.localScale = Vector3.Lerp(gameTitle.transform.localScale, new Vector3(1f, 1f, 1f), progress);
            playButton.transform.localScale = Vector3.Lerp(playButton.transform.localScale, new Vector3(1f, 1f, 1f), progress);
            progress += increment;
            yield return new WaitForSeconds(smoothness);
        }
    }

    public void mapScene() {
		Application.LoadLevel("02_Map");
	}

}
