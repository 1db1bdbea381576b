/*
 * Shows the items equipped in each item group as sprites on one target object, but only for items
 * that touch the configured attachment part. At Start it takes every ItemGroup from the pooled
 * object, subscribes SwitchPicture to each group's picture event and applies the item that is
 * already active. currentApplicableItems holds one generated picture per group; each change
 * destroys that group's old picture before it may build a new one. OnDestroy removes the same
 * subscriptions.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpaceHamsterClothing : MonoBehaviour {

	public GameObject itemGroupsObject, targetObject;
	public ItemAttachment.AttachmentPart targetedAttachmentPart;
	
	private ItemGroup applicableItems;
	/// <summary>
	/// Keyed by group with a null value until a picture exists, so SwitchPicture can index any
	/// subscribed group without a missing-key error.
	/// </summary>
	private Dictionary<ItemGroup, GameObject> currentApplicableItems;
	
	void Awake () {
		currentApplicableItems = new Dictionary<ItemGroup, GameObject> ();
	}

	void Start () {
		PickItemGroups();
	}
	
	void Update () {

	}

	private void PickItemGroups () {
		itemGroupsObject = ScriptPool.GetInstance().itemGroupsObject;

		ItemGroup[] applicableGroups = itemGroupsObject.GetComponents<ItemGroup>();
		foreach (ItemGroup applicableItems in applicableGroups) {
			// Add throws on a key that is already present; PickItemGroups runs once, from Start.
			currentApplicableItems.Add(applicableItems, null);
			applicableItems.OnPictureActivated += SwitchPicture;

			Item currentActiveItem = applicableItems.GetCurrentActiveItem();
			if (currentActiveItem != null)
				SwitchPicture (currentActiveItem, applicableItems);
		}
	}

	private void SwitchPicture (Item i, ItemGroup source) {
		if (currentApplicableItems[source] != null)
			Destroy(currentApplicableItems[source]);
		
		if (HasApplicableItem(i, source)) {
			currentApplicableItems[source] = CreateItemPicture(i, targetObject);
		}
	}

	private bool HasApplicableItem (Item i, ItemGroup source) {
		// An item qualifies in three ways: its whole group targets this part, its main picture
		// does, or any of its additional pictures does.
		if (source.mainAttachmentPart == targetedAttachmentPart)
			return true;

		if (i.inGamePictureData.attachmentPart == targetedAttachmentPart)
			return true;

		foreach (Item.InGameImageData imgData in i.additionalPictureData) {
			if (imgData.attachmentPart == targetedAttachmentPart)
				return true;
		}

		return false;
	}
	
	private GameObject CreateItemPicture (Item i, GameObject baseObject) {
		GameObject itemPicture;

		// When the main picture targets this part, replacementSprite is preferred and
		// inGamePicture is the fallback; otherwise an empty holder is created so that any matching
		// subparts still share one parent.
		if (i.inGamePictureData.attachmentPart == targetedAttachmentPart) {
			if (i.inGamePictureData.replacementSprite == null) {
				itemPicture = AddItemPicture (baseObject, i.inGamePicture, i.inGamePictureData.attachmentPoint, i.name + "_SMA");
			} else {
				itemPicture = AddItemPicture (baseObject, i.inGamePictureData.replacementSprite, i.inGamePictureData.attachmentPoint, i.name + "_SMA");
			}
		} else {			
			itemPicture = new GameObject (i.name + "_SMA");
			itemPicture.transform.parent = targetObject.transform;
		}

		foreach (Item.InGameImageData imgData in i.additionalPictureData) {		
			if (imgData.attachmentPart == targetedAttachmentPart) {
				// Subparts for this part are positioned on the base object and then parented under
				// the item picture, so destroying the picture also removes them.
				GameObject subpartPicture = AddItemPicture (baseObject , imgData.replacementSprite, imgData.attachmentPoint, i.name + "_SMASubpart");
				subpartPicture.transform.parent = itemPicture.transform;
			}

			// Images with part None are attached to the item picture itself rather than to the
			// base object.
			if (imgData.attachmentPart == ItemAttachment.AttachmentPart.None) {
				AddItemPicture (itemPicture, imgData.replacementSprite, imgData.attachmentPoint, i.name + "_SMASubpart");
			}
		}

		return itemPicture;
	}
	
	private GameObject AddItemPicture (GameObject baseObject, Sprite picture, Vector3 attachmentPoint, string pictureName) {
		GameObject itemPicture = new GameObject(pictureName);
		// Parented here before AttachToPart positions it relative to baseObject.
		itemPicture.transform.parent = this.transform;
		
		SpriteRenderer spriteRenderer = itemPicture.AddComponent<SpriteRenderer>();
		spriteRenderer.sprite = picture;
		ItemAttachment.Instance.AttachToPart( baseObject, itemPicture, attachmentPoint );
		
		return itemPicture;
	}
	
	void OnDestroy () {
		itemGroupsObject = ScriptPool.GetInstance().itemGroupsObject;
		// Returns early when the pool no longer holds the item-groups object.
		if (itemGroupsObject == null)
			return;
		ItemGroup[] applicableGroups = itemGroupsObject.GetComponents<ItemGroup>();
		foreach (ItemGroup applicableItems in applicableGroups) {
			applicableItems.OnPictureActivated -= SwitchPicture;
		}
	}
}
