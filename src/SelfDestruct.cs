using UnityEngine;

public class SelfDestruct : MonoBehaviour
{
    public enum DestructType
    {
        Destroy,
        Disable,
    }

    public float        delay;
    public DestructType type;

    /// <summary>
    /// Begins the timer.
    /// </summary>
    void Start()
    {
        // Destroy removes the object after delay; Disable only deactivates it, so it can be
        // enabled again.
        switch ( type )
        {
            case DestructType.Destroy:
                Destroy( this.gameObject, delay );
                break;
            case DestructType.Disable:
                // Invoked by name, so renaming TurnOffGO breaks this without a compile error.
                Invoke( "TurnOffGO", delay );
                break;
        }
    }

    /// <summary>
    /// What happens when the timer ends.
    /// </summary>
    private void TurnOffGO()
    {
        gameObject.SetActive( false );
    }
}
