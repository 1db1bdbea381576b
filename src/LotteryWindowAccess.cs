/*
 * Relays OnPrizeClaimed from every LotteryWindow passed to Subscribe, so listeners need no direct
 * window reference.
 */
using UnityEngine;

public class LotteryWindowAccess : MonoBehaviour
{
    public event LotteryWindow.OnPrizeClaimedHandler OnPrizeClaimed;

    private void FirePrizeClaimedEvent(float prize)
    {
        if (OnPrizeClaimed != null) { OnPrizeClaimed(prize); }
    }

    public void Subscribe(LotteryWindow lw)
    {
        lw.OnPrizeClaimed += FirePrizeClaimedEvent;
    }

}
