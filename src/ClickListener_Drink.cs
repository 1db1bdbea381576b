/*
 * Makes a drink prop react to clicks. It spawns a bubble burst at a fixed position and parents it
 * under the drink, then launches the flying bubble prefabs one after another,
 * intervalBetweenBubbles apart. It also plays the click sound. No launch starts while a previous
 * one is running or while the nearest ancestor BackgroundElementShaker is shaking, and a running
 * launch stops early once shaking starts.
 */
using UnityEngine;
using System.Collections;

public class ClickListener_Drink : ClickListener_UIElement {

    public GameObject bubbleBurstPrefab;
    public Vector3 bubbleBurstPosition;

    public GameObject[] flyingBubbles;
    public Vector3 flyingBubbleInitialPosition;

    public float intervalBetweenBubbles;

    public BackgroundElementShaker bes;

    private bool bubblesAreFlying;

    private BackgroundLookController mainBgLookController;
    
	// Use this for initialization
	protected override void Start () {
        base.Start();
        FindShaker();
        // Publishes the bubble spawn position to the main background controller.
        ScriptPool.GetInstance().mainBGController.flyingBubblePosition = flyingBubbleInitialPosition;
	}

    private void FindShaker() {
        // Walks up the ancestors until it finds a shaker, and keeps one assigned in the inspector;
        // with none found, bes stays null.
        for (Transform t = transform.parent; bes == null && t != null; t = t.parent) {
            bes = t.gameObject.GetComponent<BackgroundElementShaker>();
        }
    }

    protected override void OnClick() {
        GameObject bubbleBurstGob = Instantiate(bubbleBurstPrefab, bubbleBurstPosition, Quaternion.Euler(-90.0f, 0.0f, 0.0f));      
        ParticleSystem particles =
            bubbleBurstGob.GetComponent<ParticleSystem>();
        particles.Play();

        bubbleBurstGob.transform.parent = transform;
        bubbleBurstGob.transform.rotation = Quaternion.Euler(-90.0f, 0.0f, 0.0f);

        StartCoroutine(launchBubbles());
        Singleton<SoundSetting>.Instance.PlaySound(clickSound);
    }
    
    IEnumerator launchBubbles() {
        // Keeps launches from overlapping; a click during a flight still gets the burst and the
        // sound.
        if (bubblesAreFlying || bes.isShaking) { yield break; }
        bubblesAreFlying = true;
        // launch bubble
        foreach (GameObject gob in flyingBubbles) {
            // break if shaking is triggered
            if (bes.isShaking) { break; }

            GameObject bubble =
                Instantiate(gob, flyingBubbleInitialPosition, Quaternion.identity);

            FlyingBubble fb = bubble.GetComponent<FlyingBubble>();
            fb.Fly();
            bubble.transform.parent = transform.parent;

            yield return new WaitForSeconds(intervalBetweenBubbles);
        }
        // An extra wait after the last bubble, so a new launch can begin no sooner than one
        // interval later.
        yield return new WaitForSeconds(intervalBetweenBubbles);
        bubblesAreFlying = false;
    }
}
