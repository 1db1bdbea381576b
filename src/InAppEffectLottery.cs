/*
 * On purchase, adds the product's chargesAdded to the lottery controller's numOfXRays and raises
 * the static itemPurchased event. The controller is fetched from ScriptPool on first use. Linking
 * and refreshing do nothing.
 */
using UnityEngine;
using System;


public class InAppEffectLottery : IInAppProductEffect
{
    private LotteryController lc;

    public static event Action itemPurchased;

    
    public void OnPurchase( InAppProductSpecifics iaps )
    {
        if ( lc == null ) { lc = ScriptPool.GetInstance().lotteryController; }

        // If ScriptPool has no controller yet, the purchase changes nothing and the lookup is
        // retried next time.
        if ( lc != null )
        {
            lc.numOfXRays += iaps.chargesAdded;
            if ( itemPurchased != null ) { itemPurchased(); }
        }
    }
    
    public void LinkWithGridItem( InAppGridItem iag, InAppProductSpecifics iaps )
    {
    }

    public void ForceGridItemRefresh()
    {
    }
}
