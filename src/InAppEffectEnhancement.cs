/*
 * Connects a shop product to an enhancement looked up by name. It applies and saves the
 * enhancement on purchase, restores it from saved state on the first link, and records the
 * remaining time or completion when the enhancement reports back as its host. Grid-item work
 * needed before any item is linked is queued as delegates and replayed at the start of the next
 * LinkWithGridItem, before Init runs. Temporary enhancements drive the item's timer. Completion
 * clears the item's purchased flag and asks the owning product to switch its visual.
 */
using UnityEngine;
using System.Collections.Generic;


public class InAppEffectEnhancement : IEnhancementHost, IInAppProductEffect
{
    private IEnhancement controlledEnh;
    private InAppGridItem controlledGridItem;

    /// <summary>
    /// Signature for deferred work that needs a grid item; these actions wait in delayedGridActions
    /// until one is linked.
    /// </summary>
    private delegate void DelayedGridAction( InAppGridItem iag );
    private List<DelayedGridAction> delayedGridActions;

    /// <summary>
    /// Set at the end of Init, so saved state is restored at most once per instance.
    /// </summary>
    private bool isInited;

    private InAppProduct owner;


    public InAppEffectEnhancement( InAppProduct owner )
    {
        this.owner = owner;
    }
    
    /// <summary>
    /// Stores the lookup result as controlledEnh and returns whether the lookup yielded an
    /// enhancement.
    /// </summary>
    public bool ProbeEnhancement( InAppProductSpecifics iaps )
    {
        IEnhancement probe = EnhancementList.GetEnhancementByName( iaps.enhancementName, this );
        SetUpEnhancement( probe );
        return ( controlledEnh != null );
    }
    
    public void OnPurchase( InAppProductSpecifics iaps )
    {
        IEnhancement enh = EnhancementList.GetEnhancementByName( iaps.enhancementName, this );
        SetUpEnhancement( enh );
        
        if ( controlledEnh != null )
        {
            controlledEnh.ApplyEffect();
            
            if ( enh.IsTemporary() )
            {
                // A fresh purchase starts the timer at the full duration, whereas Init resumes
                // from the saved remainder.
                controlledGridItem.StartTimer( Singleton<EnhancementManager>.Instance.GetDurationOfEnhancement( enh ) );
            }
            
            PlayerData.Instance.SaveEnhancementState( true, controlledEnh.GetName(), true );
        }
    }
    
    private void SetUpEnhancement( IEnhancement enh )
    {
        // This is a reference comparison, and in either branch controlledEnh ends up equal to enh,
        // including when enh is null.
        if ( controlledEnh != enh )
        {
            controlledEnh = enh;
        }
    }
    
    /// <summary>
    /// The remaining time is saved under the enhancement's name so Init can resume it in a later
    /// session.
    /// </summary>
    public void AcceptEnhancementIncompleteMessage( float timeRemainder )
    {
        if ( controlledEnh != null )
        {
            PlayerData.Instance.SaveEnhancementDuration( timeRemainder, controlledEnh.GetName(), true );
        }
    }
    
    public void AcceptEnhancementCompleteMessage()
    {
        if ( controlledGridItem != null ) { controlledGridItem.purchased = false; }
        else { QueueGridInitAction( SetPurchaseStatus ); }
        owner.SwitchVisual();

        PlayerData.Instance.SaveEnhancementState( false, controlledEnh.GetName(), true );
    }

    public void LinkWithGridItem( InAppGridItem iag, InAppProductSpecifics iaps )
    {
        controlledGridItem = iag;
        ExecuteDelayedGridActions( controlledGridItem ); // Must occur before init
        Init( iaps );

        if ( iag != null && controlledEnh != null )
        {
            // A purchased flag left set while the enhancement is not active is cleared to match
            // it.
            if ( iag.purchased && ! controlledEnh.IsActive() )
            {
                iag.purchased = false;
            }
        }
    }
    
    public void ForceGridItemRefresh()
    {
    }
    
    private void Init( InAppProductSpecifics iaps )
    {
        if ( isInited ) { return; }
        IEnhancement enh = EnhancementList.GetEnhancementByName( iaps.enhancementName, this );
        SetUpEnhancement( enh );
        // Saved state is read only when the name resolved to an enhancement.
        bool isEnhOn = controlledEnh == null ? false : PlayerData.Instance.LoadEnhancementState( controlledEnh.GetName() );
        if ( isEnhOn )
        {
            if ( controlledEnh.IsTemporary() )
            {
                float timeRemainder = PlayerData.Instance.LoadEnhancementDuration( controlledEnh.GetName() );
                // A saved remainder of zero or less leaves a temporary enhancement unapplied.
                if ( timeRemainder > 0 )
                {
                    controlledEnh.ApplyEffectFromTime( timeRemainder );
                    Debug.Log( "enh is on: " + controlledEnh.GetName() );
                    if ( controlledGridItem != null ) { controlledGridItem.StartTimer( timeRemainder ); }
                    else { QueueGridInitAction( SetInAppTimeRemainder ); }
                }
            }
            else
            {
                controlledEnh.ApplyEffect();
            }
        }
        
        isInited = true;
    }

    private void SetPurchaseStatus( InAppGridItem iag )
    {
        iag.purchased = false;
    }

    private void SetInAppTimeRemainder( InAppGridItem iag )
    {
        // Starts the timer with the full enhancement duration, not the saved remainder.
        iag.StartTimer( Singleton<EnhancementManager>.Instance.GetDurationOfEnhancement( controlledEnh ) );
    }

    private void QueueGridInitAction( DelayedGridAction dga )
    {
        if ( delayedGridActions == null ) { delayedGridActions = new List<DelayedGridAction>(); }
        delayedGridActions.Add( dga );
    }

    private void ExecuteDelayedGridActions( InAppGridItem iag )
    {
        if ( delayedGridActions == null ) { return; }
        foreach ( DelayedGridAction a in delayedGridActions )
        {
            a.Invoke( iag );
        }
        // Clearing the list means each queued action runs only once.
        delayedGridActions = null;
    }
}
