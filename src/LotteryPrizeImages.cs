/*
 * Registers this component as the shared instance of its generic image base.
 */
using UnityEngine;

public class LotteryPrizeImages : LotteryPrizeImagesAbstract<LotteryPrizeImages>
{
    protected override void AssignInstance()
    {
        _instance = this;
    }
}
