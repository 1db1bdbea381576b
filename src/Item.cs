/*
 * An Upgrade whose level and enhancement level are stored in PlayerData under its name, with each
 * level change raised through OnLevelChanged. Availability can be narrowed by a lazily built group
 * prerequisite that is checked before the base rules. Setting ShowImage to true builds
 * SpriteRenderer objects under the hamster object and attaches them to body parts through
 * ItemAttachment; setting it to false destroys them. The main picture has to exist before any
 * additional picture with no attachment part, because those pictures are parented to it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class Item : Upgrade
{
	/// <summary>
	/// Stays null until the first AddGroupPrerequisite call, and null means there is no group gate.
	/// </summary>
	ComplexPrerequisite groupPrerequisite;

	public string inGamePicturePath;
	Sprite inGamePictureInner;

	public Sprite inGamePicture
	{
	get
	{
		// The sprite is loaded on first access and cached; if the load gives null, the getter
		// tries again on the next access.
		if(inGamePictureInner == null)
		{
			inGamePictureInner = ClothingSpriteLoader.instance.GetItem ( inGamePicturePath );
		}

		return inGamePictureInner;
	}
	private set{ inGamePictureInner = value;}
	}


	[Serializable]
	public struct InGameImageData
	{
		public ItemAttachment.AttachmentPart attachmentPart;
		public string replacementSpritePath;
		Sprite replacementSpriteInner;
		public Sprite replacementSprite
		{
		get
		{
			// Loads only when a non-empty path is set, so entries without a path keep a null
			// sprite and fall back to the main picture.
			if(replacementSpriteInner == null && this.replacementSpritePath != null && this.replacementSpritePath != string.Empty)
			{
				replacementSpriteInner = ClothingSpriteLoader.instance.GetItem( this.replacementSpritePath );
			}

			return replacementSpriteInner;
		}
		private set{ this.replacementSpriteInner = value;}
		}

		public int spriteLayer;
		public Vector3 attachmentPoint;
		public Color color;
	}

	public InGameImageData inGamePictureData;

	public bool useAdditionalImages;
	public InGameImageData[] additionalPictureData;
	List<GameObject> additionalPictures = new List<GameObject>();

	GameObject actualPicture;

	bool imageIsShowing;

	/// <summary>
	/// The enhancement level is not kept in this object; every read and write goes to PlayerData
	/// under the item name.
	/// </summary>
	protected override int enhancementIncrementLevel
	{
		get
		{
			return Singleton<PlayerData>.Instance.LoadItemEnhancementLevel(this.name);
		}

		set
		{
			Singleton<PlayerData>.Instance.SaveItemEnhancementLevel(this.name, value, true);
		}
	}

	public bool ShowImage
	{
		get
		{
			return imageIsShowing;
		}
		set
		{
			// Setting the same value again does nothing, so repeated sets neither duplicate nor
			// destroy pictures.
			if(imageIsShowing == value)
			{
				return;
			}

			if(value)
			{
				// The main picture is built first because additional pictures with no attachment
				// part are parented to actualPicture. The main picture is attached to its body
				// part only afterwards, in SetMainPictureParent.
				StartShowingImage(inGamePictureData, true);
				if(useAdditionalImages)
				{
					foreach(InGameImageData idata in additionalPictureData)
					{
						StartShowingImage(idata, false);
					}
				}
				SetMainPictureParent();
			}
			else
			{
				HideImage();
			}

			// The flag is set even when StartShowingImage returned early because no sprite loaded.
			imageIsShowing = value;
		}
	}

	public override int level
	{
		get
		{
			return base.level;
		}
		
		set
		{
			// Writing level saves it to PlayerData and raises OnLevelChanged every time, including
			// when LoadAtLevel restores it.
			base.level = value;
			Singleton<PlayerData>.Instance.SaveItemLevel(this.name, value, true);
			FireOnLevelChangedEvent();
		}
	}

	public delegate void LevelChangeHandler(Item i);
	
	public event LevelChangeHandler OnLevelChanged;

	public override float EffectPerPeriod(int level)
	{
		if(level == 0)
		{
			return 0;
		}

		// Level 0 gives 0, and level 1 gives StartingEffect. For example, a StartingEffect of 2
		// with a multiplier of 1.5 at level 3 gives 2*1.5^2 = 4.5.
		return StartingEffect*Mathf.Pow(effectMultiplier, level-1);
	}

	public override void LoadAtLevel()
	{
		// Goes through the level setter, so loading also saves the value and fires OnLevelChanged
		// before the base load runs.
		level = Singleton<PlayerData>.Instance.LoadItemLevel(this.name);

		base.LoadAtLevel();
	}

	public void AddGroupPrerequisite(IPrerequisite prereq)
	{
		if(groupPrerequisite == null)
		{
			// The first prerequisite creates the composite, named after the item with "_gp"
			// appended; later calls add parts to it.
			groupPrerequisite = new ComplexPrerequisite(name+"_gp", prereq, string.Empty);
		}
		else
		{
			groupPrerequisite.AddPartPrerequisite(prereq);
		}
	}

	public override bool IsAvailable()
	{
		if(groupPrerequisite != null && !CheckAgainstGroupPrerequisites())
		{
			return false;
		}

		return base.IsAvailable();
	}

	public void SetItemImageAttachmentPart(ItemAttachment.AttachmentPart part, bool secondary=false, int position=0)
	{
		if(secondary)
		{
			// An out-of-range position for a secondary picture is silently ignored.
			if(position < additionalPictureData.Length)
			{
				additionalPictureData[position].attachmentPart = part;
			}
		}
		else if(inGamePictureData.attachmentPart == ItemAttachment.AttachmentPart.None)
		{
			inGamePictureData.attachmentPart = part;
		}
	}

	protected override void ApplyEnhancement()
	{
		base.ApplyEnhancement();
		ItemManager.Instance.ChangeSingleModifier(this, level, level);
	}

	protected override void ApplyPlainEffect()
	{
		base.ApplyPlainEffect();
		// Unlike ApplyEnhancement, this passes 0 as the first level argument.
		ItemManager.Instance.ChangeSingleModifier(this, 0, level);
	}

	bool CheckAgainstGroupPrerequisites()
	{
		if(!groupPrerequisite.IsMet())
		{
			return false;
		}

		return true;
	}

	void StartShowingImage(InGameImageData idata, bool replaceExisting)
	{
		// When the main sprite fails to load, nothing is shown, even if this entry has its own
		// replacement sprite.
		if(inGamePicture == null)
		{
			return;
		}

		SpriteRenderer pictureRenderer = null;

		if(replaceExisting)
		{
			SetUpPictureGameObject(ref actualPicture, idata.attachmentPoint, name, ref pictureRenderer);
		}
		else
		{
			// SetUpPictureGameObject creates the object and hands it back through the ref parameter.
			GameObject aux = null;
			SetUpPictureGameObject(ref aux, idata.attachmentPoint, name+"_setpart", ref pictureRenderer);

			if(idata.attachmentPart != ItemAttachment.AttachmentPart.None)
			{
				// Only pictures attached to a body part are tracked for HideImage. The others are
				// children of actualPicture and are removed when it is destroyed.
				ItemAttachment.Instance.AttachToPart(idata.attachmentPart, aux, idata.attachmentPoint);
				additionalPictures.Add(aux);
			}
			else
			{
				ItemAttachment.Instance.AttachToPart(actualPicture, aux, idata.attachmentPoint);
			}
		}

		if(idata.replacementSprite == null)
		{
			pictureRenderer.sprite = inGamePicture;
		}
		else
		{
			pictureRenderer.sprite = idata.replacementSprite;
		}

		pictureRenderer.color = idata.color;
		// Every picture gets sorting order 0, whatever its spriteLayer value is.
		pictureRenderer.sortingOrder = 0;
	}

	void SetMainPictureParent()
	{
		if(inGamePictureData.attachmentPart != ItemAttachment.AttachmentPart.None)
		{
			ItemAttachment.Instance.AttachToPart(inGamePictureData.attachmentPart, actualPicture, inGamePictureData.attachmentPoint);
		}
	}

	void SetUpPictureGameObject(ref GameObject go, Vector3 attachmentPt, string go_name, ref SpriteRenderer sr)
	{
		go = new GameObject(go_name);
		// Each picture is first parented to the hamster object, and attaching it later moves it to
		// its final parent.
		go.transform.parent = ScriptPool.GetHamsterGameObject ().transform;

		sr = go.AddComponent<SpriteRenderer>();
	}

	void HideImage()
	{
		// Without a main picture there is nothing to hide, and the additional list is left as it
		// is.
		if(inGamePicture == null || actualPicture == null)
		{
			return;
		}

		GameObject.Destroy(actualPicture);
		if(additionalPictures.Count > 0)
		{
			foreach(GameObject go in additionalPictures)
			{
				GameObject.Destroy(go);
			}
			additionalPictures.Clear();
		}
	}

	void FireOnLevelChangedEvent()
	{
		if(OnLevelChanged != null)
		{
			OnLevelChanged(this);
		}
	}
}
