/*
 * Drives a shop grid item for a purchase that doubles current energy. Linking subscribes to energy
 * notifications, and every notification, purchase or forced refresh re-evaluates the item. The
 * item is enabled while energy is strictly between zero and MaxEnergy, marked maxed at or above
 * the cap, and disabled at zero or below.
 */
using UnityEngine;
using UnityEngine.UI;


public class InAppEffectCurrentEnergy : IEnergyListener, IInAppProductEffect
{
    private InAppGridItem associatedGridItem;
    
    public void ForceGridItemRefresh()
    {
        UpdateGridItem();
    }
    
    public void LinkWithGridItem( InAppGridItem iag, InAppProductSpecifics iaps )
    {
        associatedGridItem = iag;
        Subscribe();
        UpdateGridItem();
    }
    
    public void Notify( float energyLevel )
    {
        UpdateGridItem();
    }
    
    public void OnPurchase( InAppProductSpecifics iaps )
    {
        // Adding CurrentEnergy to itself doubles it, so 300 becomes a request to add another 300.
        EnergyManager.Instance.AddEnergy( EnergyManager.Instance.CurrentEnergy );
        EnergyManager.Instance.ForceSaveEnergy();
        UpdateGridItem();
    }
    
    public void Subscribe()
    {
        EnergyManager.Instance.AcceptEnergyObserver( this );
    }
    
    private void UpdateGridItem()
    {
        // Subscribe is public, so notifications can arrive before LinkWithGridItem has assigned an
        // item.
        if ( associatedGridItem == null ) { return; }
        if ( EnergyManager.Instance.CurrentEnergy < EnergyManager.MaxEnergy && EnergyManager.Instance.CurrentEnergy > 0 )
        {
            associatedGridItem.Enable();
        }
        else if ( EnergyManager.Instance.CurrentEnergy > 0)
        {
            associatedGridItem.MarkMaxed();
        }
        else
        {            
            associatedGridItem.Disable( "Disabled" );
        }
    }
}
