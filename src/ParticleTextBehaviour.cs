/*
 * Shows a floating "+value" label. Spawned moves the object up by moveY over destroyTime with
 * iTween, sets the text, fades it over the same span and starts a countdown. Update deactivates
 * the object once the countdown runs out.
 */
using UnityEngine;



public class ParticleTextBehaviour : MonoBehaviour
{
    private float _curTime = 0;
    public float moveY = 100;
    public float destroyTime = 2;
    public TextMesh mesh;
    public FadeText fade;


    void Update()
    {
        // _curTime starts at 0, so any Update before Spawned deactivates the object.
        if ( _curTime > 0 )
        {
            _curTime -= Time.deltaTime;
        }
        else
        {
            gameObject.SetActive( false );
        }
    }
        
    public void Spawned( float value)
    {
        iTween.MoveTo( gameObject, transform.position + new Vector3( 0, moveY, 0 ), destroyTime );

        // NOTE: Warping numbers into AbbreviatedNumbers! Careful
        mesh.text = "+" + CustomFormatter.getFormattedFloatWithMinimumDigits( value, 2 );
        fade.Fade( destroyTime );
        // The countdown matches the move and fade durations, so the object turns off as both
        // finish.
        _curTime = destroyTime; 
    }

    /// <summary>
    /// Stop all animation.
    /// </summary>
    public void Suspend()
    {
        iTween.Stop( gameObject );
    }
}
