/*
 * A singleton base that indexes LPImageEntry items by their short level. On Awake it assigns the
 * instance through the subclass and then builds the index. ChooseImage applies the matching
 * entry's offset, atlas and sprite to a UISprite and activates it. A level with no entry leaves
 * the sprite untouched.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class LotteryPrizeImagesAbstract<T> : Singleton<T> where T : LotteryPrizeImagesAbstract<T>
{
	public LPImageEntry[] images;
	public UIAtlas defaultAtlasObject;

	Dictionary<short, LPImageEntry> lpImageDict;

	protected abstract void AssignInstance();

	void Awake()
	{
		AssignInstance();
		Initialize();
	}

	void Initialize()
	{
		if (lpImageDict == null)
		{
			lpImageDict = new Dictionary<short, LPImageEntry>();
		}

		for(int i = 0; i < images.Length; i++)
		{
			// An entry without an atlas gets the default atlas, provided one is set.
			if(images[i].atlas == null && defaultAtlasObject != null)
			{
				images[i].atlas = defaultAtlasObject;
			}

			// When two entries share a level, only the first one is indexed.
			if(!lpImageDict.ContainsKey(images[i].level))
			{
				lpImageDict.Add(images[i].level, images[i]);
			}
		}
	}

	public virtual LPImageEntry? SelectImage(short level)
	{
		LPImageEntry? toReturn;
		if(lpImageDict.ContainsKey(level))
		{
			toReturn = lpImageDict[level];
		}
		else
		{
			toReturn = null;
		}
		return toReturn;
	}

	public void ChooseImage(short level, UISprite image)
	{
		LPImageEntry? selectedImage = SelectImage(level);
		if(selectedImage != null)
		{
			image.transform.localPosition = selectedImage.Value.offset;
			if(selectedImage.Value.atlas != null)
			{
				image.atlas = selectedImage.Value.atlas;
			}
			image.spriteName = selectedImage.Value.imageName;
			image.MakePixelPerfect();
			image.gameObject.SetActive(true);
		}
	}
}
