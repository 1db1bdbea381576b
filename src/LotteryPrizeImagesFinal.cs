/*
 * Registers itself as its base's shared instance and picks images by level size, so levels -2 and
 * 2 get one image.
 */
using System;

public class LotteryPrizeImagesFinal : LotteryPrizeImagesAbstract<LotteryPrizeImagesFinal>
{
    protected override void AssignInstance()
    {
        _instance = this;
    }

    public override Nullable<LPImageEntry> SelectImage(Int16 level)
    {
        level = Math.Abs(level);
        return base.SelectImage(level);
    }
}
