/*
 * Shows energy per second as the per-second rate plus the latest click's energy times the click
 * rate. It registers as an EPS observer and also redraws every refreshRate seconds, so the click
 * part updates between notifications.
 */
using UnityEngine;
using System.Collections;

public class EPSLabelController : ELLabelController
{
    public ClickRateCounter crc;
    public float refreshRate = 0.5f;

    public override void Subscribe() {
        Singleton<EnergyManager>.Instance.AcceptEPSObserver(this);
    }

    protected override void SetEnergyLabel(float energyLevel)
    {
        // Example: a rate of 10 per second, a last click of 2 and a click rate of 3 give 16.
        float totalBonus = energyLevel + Singleton<EnergyManager>.Instance.LastClickValue * crc.ClickRate;

        energyLabel.text = CustomFormatter.getFormattedFloatWithMinimumDigits(totalBonus, 1, 1) + " Energy per second";
    }

    private void Start() {
        StartCoroutine(EnergyLabelAutoRefresh());
        crc.StartCounting();
    }

    private IEnumerator EnergyLabelAutoRefresh()
    {
        while (true)
        {
            yield return new WaitForSeconds(refreshRate);
            SetEnergyLabel(Singleton<EnergyManager>.Instance.PeriodicEnergyBonus);
        }
    }

    private void OnApplicationPause(bool pause) {
    }
}
