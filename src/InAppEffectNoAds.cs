/*
 * Handles an ads-off purchase whose result must be shown on a grid item that may not exist yet.
 * The constructor either activates at once from the saved flag or subscribes to the static
 * InAppGridItem.OnPurchase event, which routes paid purchases into OnPurchase. With no item
 * linked, OnPurchase sets delayedCompletion and Activate stores itself in ActivationAction, and
 * LinkWithGridItem replays whichever is pending. Activation disables the item as "Active", saves
 * the flag and sets alreadyActive, which turns later purchases into no-ops.
 */
using UnityEngine;
using System;

public class InAppEffectNoAds : IInAppProductEffect
{
    private InAppGridItem gridItem;
    private bool delayedCompletion = false;
    private bool alreadyActive;

    private Action ActivationAction = null;

    public InAppEffectNoAds()
    {
        alreadyActive = PlayerData.Instance.LoadAdsOffStatus();

        if ( alreadyActive )
        {
            Activate();
        }
        else
        {
            InAppGridItem.OnPurchase += InAppGridItem_OnPurchase;
        }
    }

    /// <summary>
    /// Re-reads the saved flag and activates if it is set.
    /// </summary>
    public void CheckStatus()
    {
        alreadyActive = PlayerData.Instance.LoadAdsOffStatus();
        
        if ( alreadyActive )
        {
            Activate();
        }
    }

    /// <summary>
    /// Reacts to any paid grid-item purchase regardless of which product was bought; free ones are
    /// ignored.
    /// </summary>
    void InAppGridItem_OnPurchase( bool free, InAppProduct product )
    {
        if ( ! free ) {
            OnPurchase( default( InAppProductSpecifics ) );
        }
    }
    
    public void ForceGridItemRefresh()
    {
        // Nothing to do here.
    }
    
    public void LinkWithGridItem( InAppGridItem iag, InAppProductSpecifics iaps )
    {
        if ( iag != null )
        {
            // The button looks the same in every state and loses its click handler, so the linked
            // item stays inert.
            iag.button.pressed = iag.button.defaultColor;
            iag.button.pressedSprite = iag.button.normalSprite;
            iag.button.hoverSprite = iag.button.normalSprite;
            iag.button.onClick = null;
            gridItem = iag;

            if ( delayedCompletion )
            {
                OnPurchase( default( InAppProductSpecifics ) );
            }
            else if ( ActivationAction != null )
            {
                ActivationAction();
                ActivationAction = null;
            }
        }
    }
    
    public void OnPurchase( InAppProductSpecifics iaps )
    {
        if ( alreadyActive ) { return; }
        if ( gridItem == null )
        {
            delayedCompletion = true;
            return;
        }
        else if ( delayedCompletion )
        {
            delayedCompletion = false;
        }

        // Unsubscribing once purchased stops later grid purchases from reaching this effect.
        InAppGridItem.OnPurchase -= InAppGridItem_OnPurchase;
        Activate();
    }
    
    private void Activate()
    {
        if ( gridItem == null )
        {
            ActivationAction = Activate;
            return;
        }

        gridItem.Disable( "Active" );
        PlayerData.Instance.SaveAdsOffStatus( true, true );
        alreadyActive = true;
    }
}
