using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Drives a shop grid item for a purchase that doubles the periodic energy bonus. Linking registers
/// for energy-per-second notifications, and each notification, purchase or forced refresh
/// recomputes the item's state. The bonus is compared against MaxEnergy, the same cap used for
/// stored energy.
/// </summary>
public class InAppEffectCurrentPeriodic : IEnergyListener, IInAppProductEffect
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
        // Passing the current bonus as the amount to add doubles it, so a bonus of 40 adds another
        // 40.
        EnergyManager.Instance.AddPeriodicEnergyBonus_FinalAdditive( EnergyManager.Instance.PeriodicEnergyBonus );
        EnergyManager.Instance.ForceSaveEnergy();
        UpdateGridItem();
    }
    
    public void Subscribe()
    {
        EnergyManager.Instance.AcceptEPSObserver( this );
    }
    
    private void UpdateGridItem()
    {
        if ( associatedGridItem == null ) { return; }
        // The item is enabled only strictly between 0 and MaxEnergy. At or over the cap it shows
        // as maxed, and at 0 or below it is disabled.
        if ( EnergyManager.Instance.PeriodicEnergyBonus < EnergyManager.MaxEnergy && EnergyManager.Instance.PeriodicEnergyBonus > 0 )
        {
            associatedGridItem.Enable();
        }
        else if ( EnergyManager.Instance.PeriodicEnergyBonus > 0)
        {
            associatedGridItem.MarkMaxed();
        }
        else
        {            
            associatedGridItem.Disable( "Disabled" );
        }
    }
}
