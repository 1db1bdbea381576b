/*
 * A scene-persistent single instance that wraps each assigned body GameObject in an
 * ItemAttachmentPart, keyed by AttachmentPart, and parents item pictures either to those parts or
 * to any given GameObject at a local offset. Awake builds the map, so AttachToPart needs Awake to
 * have run first. None is never mapped.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemAttachment : MonoBehaviour {

	static public ItemAttachment Instance;

	public enum AttachmentPart
	{
		None,
		BackArm,
		Head,
		Chest,
		FrontArm,
		FrontLeg
	}

	public GameObject armBack;
	public GameObject head;
	public GameObject body;
	public GameObject armFront;
	public GameObject legFront;

	public Dictionary<AttachmentPart, ItemAttachmentPart> attachmentParts;

	void Awake()
	{
		DontDestroyOnLoad(this);
		manageInstance();

		SetUpAttachmentParts();
	}

	void SetUpAttachmentParts()
	{
		attachmentParts = new Dictionary<AttachmentPart, ItemAttachmentPart>();
		attachmentParts[AttachmentPart.BackArm] = new ItemAttachmentPart(armBack);
		attachmentParts[AttachmentPart.Head] = new ItemAttachmentPart(head);
		attachmentParts[AttachmentPart.Chest] = new ItemAttachmentPart(body);
		attachmentParts[AttachmentPart.FrontArm] = new ItemAttachmentPart(armFront);
		attachmentParts[AttachmentPart.FrontLeg] = new ItemAttachmentPart(legFront);
	}

	public void AttachToPart(AttachmentPart atPart, GameObject goToAttach, Vector3 offset)
	{
		// None, or any part without an entry, is ignored and leaves the object unparented.
		if(!attachmentParts.ContainsKey(atPart))
		{
			return;
		}

		attachmentParts[atPart].Attach(goToAttach, offset);
	}

	public void AttachToPart(GameObject atPart, GameObject goToAttach, Vector3 offset)
	{
		// This overload does not save or restore the target's pose; it sets the child's local
		// offset, zero rotation and unit scale directly.
		goToAttach.transform.parent = atPart.gameObject.transform;
		goToAttach.transform.localPosition = offset;
		goToAttach.transform.localRotation = Quaternion.Euler(Vector3.zero);
		goToAttach.transform.localScale = Vector3.one;
	}
	
	void manageInstance()
	{
		// The first instance wins, and any later copy destroys its own GameObject.
		if(Instance == null)
		{
			Instance = this;
		}
		else
		{
			Destroy (gameObject);
		}
	}
}
