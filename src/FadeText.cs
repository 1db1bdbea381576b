/*
 * Fades a TextMesh out over time. Fade caches the TextMesh and resets it to opaque white, then
 * Update lowers its alpha each frame until it reaches zero.
 */
using UnityEngine;

public class FadeText : MonoBehaviour
{
    private TextMesh _textMesh;
    private float _fadeTime = 0;
    public float fadeRamp = 1.5f;

// Use this for initialization
void Start ()
{
}

// Update is called once per frame
void Update ()
{
    // Until Fade runs, _fadeTime stays 0, so Update never touches the still-unassigned _textMesh.
    if (_fadeTime > 0)
    {
                if (_textMesh.color.a > 0)
                {
                    // With time 2 and fadeRamp 1.5, alpha drops 0.75 per second and reaches zero
                    // after about 1.33 seconds. The last step can leave alpha slightly below zero.
                    _textMesh.color = new Color(_textMesh.color.r, _textMesh.color.g, _textMesh.color.b, _textMesh.color.a - ((1.0f / _fadeTime) * fadeRamp * Time.deltaTime));
                }
        }
}

public void Fade(float time)
{
    _fadeTime = time;
    _textMesh = this.GetComponent<TextMesh>();
    _textMesh.color = Color.white;
}
}
