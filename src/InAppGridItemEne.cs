/*
 * Store tile for energy-modifier products, with an extra pre-energy label and an energy icon. Its
 * InitializeItem collapses the layout when there is no main text. The pre-energy label is held at
 * a fixed x anchor and shrunk to fit its width limit, and it switches to a maxed message when it
 * stands alone.
 */
using UnityEngine;

public class InAppGridItemEne : InAppGridItem {
    public UILabel preEnergyLabel;
    public GameObject energyIcon;

    /// <summary>
    /// Only the x value is kept; y and z are taken from the label in InitializeItem.
    /// </summary>
    private Vector3 basePosition = new Vector3(-147,0,0);

    public int maxAllowedPreEnergyLabelWidth;
    int basePreEnergyLabelFontSize;

    Vector3 baseOffset;

    protected override void InitializeItem()
    {
        base.InitializeItem();
        preEnergyLabel.text = product.preEnergyText;
        basePreEnergyLabelFontSize = preEnergyLabel.fontSize;

        if (string.IsNullOrEmpty(mainTextLabel.text))
        {
            Vector3 oldLP = preEnergyLabel.transform.localPosition;
            // With no main text, the label drops by half its height and the main text is hidden.
            preEnergyLabel.transform.localPosition = new Vector3(oldLP.x, oldLP.y-preEnergyLabel.height/2, oldLP.z);
            mainTextLabel.gameObject.SetActive(false);
        }

        
        basePosition = new Vector3(basePosition.x, preEnergyLabel.transform.localPosition.y, preEnergyLabel.transform.localPosition.z);
        RefreshLabelPosition();
    }

    private void RefreshLabelPosition() {
        // Offsets the label by half its width from the anchor; for example, a width of 100 gives x
        // = -97.
        preEnergyLabel.transform.localPosition = basePosition + new Vector3(preEnergyLabel.width / 2
            , 0,0);
        preEnergyLabel.MarkAsChanged();
    }

    public void SetPreEnergyLabelText(string text)
    {
        if (disabled)
        {
            return;
        }
        preEnergyLabel.text = text;
        preEnergyLabel.fontSize = basePreEnergyLabelFontSize;
        // Starts from the base font size each time, then steps down by 5 until the width is under
        // the limit.
        while (preEnergyLabel.width >= maxAllowedPreEnergyLabelWidth)
        {
            preEnergyLabel.fontSize -= 5;
        }
        RefreshLabelPosition();
        preEnergyLabel.MarkAsChanged();
    }

    public override void Disable(string text = "Disabled")
    {
        if (disabled)
        {
            return;
        }
        base.Disable(text);
    }

    public override void MarkMaxed()
    {
        base.MarkMaxed();
        // The maxed text and hidden icon apply only to the single-label layout.
        if (!mainTextLabel.gameObject.activeInHierarchy)
        {
            preEnergyLabel.fontSize = basePreEnergyLabelFontSize;
            preEnergyLabel.text = "Maxed out";
            energyIcon.SetActive(false);
        }
    }

    public override void Enable()
    {
        if (!disabled)
        {
            return;
        }
        base.Enable();
        if (!mainTextLabel.gameObject.activeInHierarchy)
        {
            energyIcon.SetActive(true);
        }
    }
}
