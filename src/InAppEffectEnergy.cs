/*
 * Grants an energy pack sized as a percentage of 50000 plus all energy ever collected, clipped so
 * current energy does not pass MaxEnergy. LinkWithGridItem caches the product specifics and grid
 * item, then subscribes to the tracker's energy-changed event, which refreshes the "+amount"
 * label. Reading EnergyAwarded also enables the item or marks it maxed, so label refreshes and
 * purchases both update the item's state.
 */
using UnityEngine;


public class InAppEffectEnergy : IInAppProductEffect
{
    private InAppGridItemEne associatedGridItem;
    
    private InAppProductSpecifics cachedIaps;
    
    private GameObject associatedGridGO;
    
    private float EnergyAwarded
    {
        get
        {
            // With 150000 collected and energyPercentage 10, the award is (50000 + 150000) * 10 *
            // 0.01 = 20000.
            float energyAwarded = ( 50000f + Singleton<ProgressTracker>.Instance.TotalEnergyCollected ) * cachedIaps.energyPercentage * 0.01f;
            float testTotalEnergy = energyAwarded + EnergyManager.Instance.CurrentEnergy;
            if ( testTotalEnergy > EnergyManager.MaxEnergy )
            {
                // If current energy is already above MaxEnergy, this goes negative and falls into
                // the maxed branch below.
                energyAwarded = EnergyManager.MaxEnergy - EnergyManager.Instance.CurrentEnergy;
            }
            if ( energyAwarded > 0 )
            {
                associatedGridItem.Enable();
            }
            else
            {
                associatedGridItem.MarkMaxed();
            }
            return energyAwarded;
        }
        set
        {
            // No need to do anything.
        }
    }
    
    public void OnPurchase( InAppProductSpecifics iaps )
    {
        cachedIaps = iaps;
        EnergyManager.Instance.AddEnergy( EnergyAwarded );
        
        EnergyManager.Instance.ForceSaveEnergy();
    }
    
    public void ForceGridItemRefresh()
    {
        UpdateGridItem();
    }
    
    public void LinkWithGridItem( InAppGridItem iag, InAppProductSpecifics iaps )
    {
        cachedIaps = iaps;
        associatedGridItem = ( InAppGridItemEne ) iag;
        if ( iag != null )
        {
            associatedGridGO = iag.gameObject;
        }
        // Removing the handler before adding it keeps repeated links from registering it twice.
        ProgressTracker.Instance.EnergyChangedEvent -= UpdateGridItem;
        ProgressTracker.Instance.EnergyChangedEvent += UpdateGridItem;
        UpdateGridItem();
    }
    
    private void UpdateGridItem()
    {
        // Skipped while the item is unlinked or its object is inactive, so a hidden shop does no
        // label work.
        if ( associatedGridGO == null || ! associatedGridGO.activeInHierarchy ) { return; }
        // A minimum of 1 digit means the K suffix appears only from 10000 upward.
        associatedGridItem.SetPreEnergyLabelText( "+" + CustomFormatter.getFormattedFloatWithMinimumDigits( EnergyAwarded, 1 ) );
    }
}
