using UnityEngine;
using System;

using SA.Android.Notifications;
using SA.Common.Pattern;


/// <summary>
/// A set grants its enhancement once all member items reach their required levels.
/// </summary>
[Serializable]
public class ItemSet : IEnhancementHost
{
    public string setName;
    public SetItem[] ItemData;

    public string enhancementName;
    private IEnhancement enhancementOnCompletion;

    private ComplexPrerequisite SetCompletionPrereq;

	// Use this for initialization
	public void Initialize ()
    {
        SetUpEnhancement();
        SetUpPrerequisite();
	}

    private void SetUpPrerequisite()
    {
        foreach (var setItem in ItemData)
        {
            setItem.SetUp();
            IPrerequisite lvlPrereq = new ItemLevelPrerequisite(setItem.itemName, setItem.requiredLevel, setName + "_" + setItem.itemName);

            // The first level prerequisite starts the composite, and later ones are added to it.
            // An empty ItemData leaves it null, and the set has nothing to complete.
            if (SetCompletionPrereq == null) SetCompletionPrereq = new ComplexPrerequisite(setName + "_prereq", lvlPrereq);
            else SetCompletionPrereq.AddPartPrerequisite(lvlPrereq);
        }
        if (SetCompletionPrereq == null) return;

        SetCompletionPrereq.OnStatusChanged += OnPrerequisiteCompleted;
        // The check runs right away, so sets that are already complete at load apply their effect.
        SetCompletionPrereq.CheckCompletionStatus();
    }

    private void SetUpEnhancement()
    {
        enhancementOnCompletion = EnhancementList.GetEnhancementByName(enhancementName, this);
    }

    /// <summary>
    /// A timed bonus granted at an earlier start resumes with the time it had left, and one that
    /// has run out (-1) is not granted again; a set never granted gets it in full.
    /// </summary>
    private void OnPrerequisiteCompleted()
    {
        if(enhancementOnCompletion == null) return;
        float timeRemainder = PlayerData.Instance.LoadItemSetTempRewardStatus(setName);
        if (timeRemainder > 0) enhancementOnCompletion.ApplyEffectFromTime(timeRemainder);
        else if (timeRemainder == 0) enhancementOnCompletion.ApplyEffect();
    }

    [Serializable]
    public class SetItem
    {
        public string itemName;
        public int requiredLevel;

        private Item item;

        public void SetUp()
        {
            int id = ItemManager.Instance.GetIdFromName(itemName);
            if (id >= 0) item = ItemManager.Instance.itemList[id];
        }

        public Item GetItem()
        {
            return item;
        }
    }

    public void AcceptEnhancementIncompleteMessage(float timeRemainder)
    {
        Debug.Log(setName + ": This enhancement is incomplete. " + timeRemainder + " is still remaining!");
        // The remaining time is saved so the temporary reward can resume later. The value -1 marks
        // it complete.
        PlayerData.Instance.SaveItemSetTempRewardStatus(setName, timeRemainder, true);
    }

    public void AcceptEnhancementCompleteMessage()
    {
        PlayerData.Instance.SaveItemSetTempRewardStatus(setName, -1.0f, true);
    }
}
