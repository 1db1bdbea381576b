/*
 * Shows pooled click feedback: a particle effect that floats up by GoingUpDistance and is hidden
 * after two seconds, a floating number from a second pool, and a throttled click sound. The burst
 * methods do nothing while the super mode toggle is active, and the plain text methods only spawn
 * a number at a given point or box. A pooled object can be reused while still visible. Each reuse
 * therefore stops the previous tween and replaces the disabling coroutine kept for that object in
 * a dictionary.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EnergyOnClickEmitter : MonoBehaviour {

    public ObjectPool EnergyEffectPool;
    public ObjectPool EnergyTextPool;

    public Vector3 SpreadOutFactor;
    public Vector3 SpreadOutFactorText;
    public Vector3 Offset;
    public Vector3 textOffset;
    public float GoingUpDistance = 3.0f;

    public SuperModeToggle modeSwitcher;

    private static float textScaleDownFactor = 0.05f;

    public AudioClip[] clickSounds;
    public float soundLifeTime = 2.5f;
    private bool soundIsPlaying = false;

    private Dictionary<GameObject, Coroutine> activeDisablingCoroutines;

    // Use this for initialization
    void Start () {
        // Starts a one-second iTween move on a new empty GameObject before any click effect runs;
        // the object is not kept.
        WarmUp();
        activeDisablingCoroutines = new Dictionary<GameObject, Coroutine>();
    }

    private void WarmUp()
    {
        GameObject tweener = new GameObject();
        iTween.MoveTo(tweener, Vector3.zero, 1.0f);
    }

    public void EnergyBurstAround (Vector3 clickPoint, Vector3 position) {
        if (modeSwitcher.IsSuperModeActive){return;}

        Vector3 pos;

        // Each axis is shifted by a uniform random value within plus or minus SpreadOutFactor,
        // plus Offset; with SpreadOutFactor x 1 and Offset x 0.5, the x shift lies between -0.5
        // and 1.5.
        pos = position + new Vector3(UnityEngine.Random.Range(-SpreadOutFactor.x, SpreadOutFactor.x) + Offset.x, UnityEngine.Random.Range(-SpreadOutFactor.y, SpreadOutFactor.y) + Offset.y, UnityEngine.Random.Range(-SpreadOutFactor.z, SpreadOutFactor.z) + Offset.z);
        GameObject effect = InstantiateParticles(pos);

        // With no free effect object, the text and sound are skipped too.
        if (effect == null) {
            return;
        }

        pos = position + new Vector3(UnityEngine.Random.Range(-SpreadOutFactorText.x, SpreadOutFactorText.x) + Offset.x, UnityEngine.Random.Range(-SpreadOutFactorText.y, SpreadOutFactorText.y) + Offset.y, UnityEngine.Random.Range(-SpreadOutFactorText.z, SpreadOutFactorText.z) + Offset.z);
        InstantiateText(pos, effect);

        PlaySound();
    }

    public void EnergyBurstAt(Vector3 clickPoint, Vector3 position)
    {
        if (modeSwitcher.IsSuperModeActive) { return; }

        Vector3 pos;

        // The effect starts half of GoingUpDistance below the click point and, through the second
        // overload, ends the same distance above it: with 3 it moves from y -1.5 to +1.5 relative
        // to the click.
        GameObject effect = InstantiateParticles(clickPoint, new Vector3(0, -(GoingUpDistance / 2f), 0));

        // Unlike EnergyBurstAround, the text and sound still follow when the effect pool returns
        // null.
        pos = position + new Vector3(UnityEngine.Random.Range(-SpreadOutFactorText.x, SpreadOutFactorText.x) + Offset.x, UnityEngine.Random.Range(-SpreadOutFactorText.y, SpreadOutFactorText.y) + Offset.y, UnityEngine.Random.Range(-SpreadOutFactorText.z, SpreadOutFactorText.z) + Offset.z);
        InstantiateText(pos, effect);

        PlaySound();
    }

	public void PlainTextIn(Vector3 topPoint, Vector3 bottomPoint, float value) {
        GameObject go = EnergyTextPool.getObject();

        if (go == null) {
            return;
        } else {
            go.SetActive(true);
            ParticleTextBehaviour textBehaviour = go.GetComponent<ParticleTextBehaviour>();
            textBehaviour.Suspend();

            go.transform.localPosition = new Vector3(UnityEngine.Random.Range(bottomPoint.x, topPoint.x), UnityEngine.Random.Range(bottomPoint.y, topPoint.y), UnityEngine.Random.Range(bottomPoint.z, topPoint.z));
            go.transform.localPosition += textOffset;

            go.transform.localScale = new Vector3(textScaleDownFactor, textScaleDownFactor, textScaleDownFactor);

            MeshRenderer cloudMesh = go.GetComponent<MeshRenderer>();
            cloudMesh.sortingOrder = 20;

            // With the default GoingUpDistance of 3, the text rises by 0.3, a tenth of the
            // effect's travel.
            textBehaviour.moveY = GoingUpDistance * 0.1f;
            textBehaviour.Spawned(value);
        }
    }

    public void PlainTextAt(Vector3 pt, float value)
    {
        GameObject go = EnergyTextPool.getObject();

        if (go == null)
        {
            return;
        }
        else
        {
            go.SetActive(true);
            ParticleTextBehaviour textBehaviour = go.GetComponent<ParticleTextBehaviour>();
            textBehaviour.Suspend();

            // The point is used as given; unlike the other text methods, this one adds no
            // textOffset.
            go.transform.localPosition = pt;

            go.transform.localScale = new Vector3(textScaleDownFactor, textScaleDownFactor, textScaleDownFactor);

            MeshRenderer cloudMesh = go.GetComponent<MeshRenderer>();
            cloudMesh.sortingOrder = 20;

            textBehaviour.moveY = GoingUpDistance * 0.1f;
            textBehaviour.Spawned(value);
        }
    }

    // instantiate particle effect at specific position and return instantiated particle system
    private GameObject InstantiateParticles(Vector3 position) {
        GameObject go = EnergyEffectPool.getObject();
        if (go == null) {
            return null;
        }

        // Turning a still-active object off first puts a reused object through deactivation and
        // activation again, and iTween.Stop cancels the tween left from its last use before the
        // new two-second move.
        if (go.activeSelf) {
            go.SetActive(false);
        }
        go.SetActive(true);

        iTween.Stop(go);
        go.transform.localPosition = position;
        iTween.MoveTo(go, position + new Vector3(0, GoingUpDistance, 0), 2.0f);

        DelayedDisabling(go);

        return go;
    }

    private GameObject InstantiateParticles(Vector3 position, Vector3 additionalOffset)
    {
        GameObject go = EnergyEffectPool.getObject();
        if (go == null)
        {
            return null;
        }

        if (go.activeSelf)
        {
            go.SetActive(false);
        }
        go.SetActive(true);

        iTween.Stop(go);
        go.transform.localPosition = position + additionalOffset;
        iTween.MoveTo(go, position + new Vector3(0, GoingUpDistance + additionalOffset.y, 0), 2.0f);

        DelayedDisabling(go);

        return go;
    }

    private void DelayedDisabling(GameObject go)
    {
        // A reused object's older timer is stopped so it cannot hide the object early: an object
        // used at 0 s and again at 1.5 s is hidden at 3.5 s rather than 2 s.
        var coroutine = StartCoroutine(DisableGameObject(go));

        if (activeDisablingCoroutines.ContainsKey(go))
        {
            Coroutine cour = activeDisablingCoroutines[go];
            if (cour != null)
            {
                StopCoroutine(cour);
            }
        }

        activeDisablingCoroutines[go] = coroutine;
    }

    // instantiate text above 'effect' particle occurs
    private void InstantiateText(Vector3 position, GameObject cloud) {
        GameObject go = EnergyTextPool.getObject();

        if (go == null) {
            return;
        } else {
            go.SetActive(true);
            ParticleTextBehaviour textBehaviour = go.GetComponent<ParticleTextBehaviour>();
            textBehaviour.Suspend();

            go.transform.localPosition = position;
            go.transform.localPosition += textOffset;

            go.transform.localScale = new Vector3(textScaleDownFactor, textScaleDownFactor, textScaleDownFactor);

            MeshRenderer cloudMesh = go.GetComponent<MeshRenderer>();
            cloudMesh.sortingOrder = 20;

            textBehaviour.moveY = GoingUpDistance * 0.1f;

            // The shown number is the manager's energyPerClick as read now, not a value passed in.
            textBehaviour.Spawned(Singleton<EnergyManager>.Instance.energyPerClick);
        }
    }

    private IEnumerator DisableGameObject(GameObject go) {
        yield return new WaitForSeconds(2.0f);
        go.SetActive(false);
    }

    private void PlaySound() {
        // At most one click sound starts per soundLifeTime window; clicks inside it are silent.
        if (soundIsPlaying) {
            return;
        }

        AudioClip sound = clickSounds[UnityEngine.Random.Range(0, clickSounds.Length)];

        Singleton<SoundSetting>.Instance.PlaySound(sound);
        soundIsPlaying = true;
        // Invoke finds MarkSoundAsEnded by name, so renaming it breaks the reset and leaves all
        // later clicks silent.
        Invoke("MarkSoundAsEnded", soundLifeTime);
    }

    public void MarkSoundAsEnded() {
        soundIsPlaying = false;
    }
}
