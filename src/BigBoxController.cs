/*
 * Sets the gleam sprite to the good name for levels of zero or more and to the bad name otherwise,
 * then picks the energy image for the same level.
 */
using UnityEngine;

public class BigBoxController : MonoBehaviour
{
    public UISprite energyImage;
    public string gleamBadName;
    public string gleamGoodName;
    public UISprite gleam;

    public void SelectImage(short level)
    {
        SetGleam(level >= 0);
        Singleton<LotteryPrizeImagesFinal>.Instance.ChooseImage(level, energyImage);
    }

    private void SetGleam(bool good)
    {
        if (good) gleam.spriteName = gleamGoodName;
        else gleam.spriteName = gleamBadName;
    }
}
