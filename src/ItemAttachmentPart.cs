/*
 * Wraps one body-part GameObject and records its local pose at construction. Attach parents a
 * child at a local offset with zero rotation and unit scale while the part is briefly put back
 * into that recorded base pose. The part's pose at call time is then restored.
 */
using UnityEngine;

public class ItemAttachmentPart
{
	public GameObject attachmentPart;

	Vector3 basePosition;
	Vector3 baseScale;
	Quaternion baseRotation;

	public ItemAttachmentPart(GameObject atPart)
	{
		attachmentPart = atPart;
		basePosition = atPart.transform.localPosition;
		baseScale = atPart.transform.localScale;
		baseRotation = atPart.transform.localRotation;
	}

	public void Attach(GameObject goToAttach, Vector3 offset)
	{
		// A null child is ignored and the part's pose is not touched.
		if(goToAttach == null)
		{
			return;
		}

		// The pose at call time is saved here so the temporary reset to the base pose can be
		// undone after parenting.
		Quaternion currentRotation = attachmentPart.transform.localRotation;
		Vector3 currentPosition = attachmentPart.transform.localPosition;
		Vector3 currentScale = attachmentPart.transform.localScale;

		// Attach in the part's base pose so the offset is applied consistently
		attachmentPart.transform.localRotation = baseRotation;
		attachmentPart.transform.localPosition = basePosition;
		attachmentPart.transform.localScale = baseScale;

		goToAttach.transform.parent = attachmentPart.transform;
		goToAttach.transform.localPosition = offset;
		goToAttach.transform.localRotation = Quaternion.Euler(Vector3.zero);
		goToAttach.transform.localScale = Vector3.one;

		attachmentPart.transform.localRotation = currentRotation;
		attachmentPart.transform.localPosition = currentPosition;
		attachmentPart.transform.localScale = currentScale;
	}
}
