/*
 * Draws one progress value on a bar made of two end caps and a middle piece, whose widths split
 * the range. With ends of 20 and a middle of 60, the first 0.2 fills both caps and the next 0.2
 * slides the right cap into place. The last 0.6 fills the middle while the right cap moves with
 * its edge.
 */
using UnityEngine;

public class SpaceProgressBarController : MonoBehaviour {

	public UIProgressBar end1, end2, middle;

	private float endSize, middleSize, fullSize;
	private float end2BaseX, end2StartX, end2DistX;

	/// <summary>
	/// overlapFactor starts the right cap that many units inside the left cap's right edge;
	/// endSlowdownFactor scales the right cap's movement during the first two bands.
	/// </summary>
	private float overlapFactor = 10, endSlowdownFactor = 0.6f;

	void Awake () {
		endSize = end1.transform.GetComponent<UISprite>().width;
		middleSize = middle.transform.GetComponent<UISprite>().width;
		fullSize = endSize*2 + middleSize;

		end2BaseX = end2.transform.localPosition.x;
		end2StartX = end1.transform.localPosition.x + endSize - overlapFactor;
		// At progress 1 the normalized middle value is exactly 1, so the right cap ends at its
		// inspector x position, end2BaseX.
		end2DistX = end2BaseX - end2StartX;
	}
	
	public void SetProgress (float progress) {
		// Out-of-range input is clamped, so the band thresholds below always see 0 to 1.
		if (progress > 1) {
			progress = 1;
		} else if (progress < 0) {
			progress = 0;
		}
		
		UpdateEnd1(progress);
		UpdateEnd2(progress);
		UpdateMiddle(progress);

	}

	private void UpdateEnd1 (float progress) {
		if (progress <= endSize / fullSize) {
			// Scales the first band to a full cap; with ends of 20 and a full width of 100,
			// progress 0.1 gives 0.5.
			end1.value = fullSize / endSize * progress;
		} else if (progress <= (endSize / fullSize) * 2) {
			end1.value = 1;
		} else {
			end1.value = 1;
		}
	}
	
	private void UpdateEnd2 (float progress) {
		float end2XPos = 0;
		
		if (progress <= endSize / fullSize) {
			end2.value = fullSize / endSize * progress;
			// In the first two bands NormalizedProgress is negative, so the cap starts left of
			// end2StartX and reaches it at progress 2*endSize/fullSize; the endSize/3 term pulls
			// it further left early on and fades to zero by the end of the first band.
			end2XPos = end2StartX + (end2DistX*NormalizedProgress(progress, true)*endSlowdownFactor) - ((endSize/3)*(1-(progress/(endSize/fullSize))));
		} else if (progress <= (endSize / fullSize) * 2) {
			end2.value = 1;
			end2XPos = end2StartX + (end2DistX*NormalizedProgress(progress, true)*endSlowdownFactor);
		} else {
			end2XPos = end2StartX + (end2DistX*NormalizedProgress(progress));
			end2.value = 1;
		}
		
		// y and z are reset to 0 on every update.
		end2.transform.localPosition = new Vector3(end2XPos, 0, 0);
	}
	
	private void UpdateMiddle (float progress) {
		middle.value = NormalizedProgress(progress);
	}
	
	private float NormalizedProgress (float progress, bool useBelowZero = false) {
		float normProgress = 0;
		// Below both ends the middle stays at 0 unless useBelowZero asks for the negative value
		// used to place the right cap.
		if (progress >= ((endSize / fullSize)*2) || useBelowZero) {
			normProgress = (progress - ((endSize / fullSize)*2)) * (fullSize / middleSize);
		}
		
		return normProgress;
	}
}
