/*
 * A building upgrade that persists its level and enhancement level through PlayerData under the
 * building's name. Its effects are pushed to BuildingManager as modifiers.
 */
using UnityEngine;

[System.Serializable]
public class Building : Upgrade {
	public override int level {
		get {
			return base.level;
		}
        set {
            base.level = value;
			// Every assignment is saved at once, including the one in LoadAtLevel, which writes
			// back the value it just read.
			Singleton<PlayerData>.Instance.SaveBuildingLevel(name, value, true);
        }
    }

	public override void LoadAtLevel() {
		// The level is set before the base call, so base.LoadAtLevel runs with the stored level.
		level = Singleton<PlayerData>.Instance.LoadBuildingLevel(name);
        base.LoadAtLevel();
	}

    protected override int enhancementIncrementLevel {
        get {
            return Singleton<PlayerData>.Instance.LoadBuildingEnhancementLevel(name);
        }
        set {
            Singleton<PlayerData>.Instance.SaveBuildingEnhancementLevel(name, value, true);
        }
    }

    protected override void ApplyEnhancement() {
        base.ApplyEnhancement();
        // Unlike ApplyPlainEffect, passes the current level as both arguments rather than 0 and
        // level.
        BuildingManager.Instance.ChangeSingleModifier(this, level, level);
    }

    protected override void ApplyPlainEffect() {
        base.ApplyPlainEffect();
        BuildingManager.Instance.ChangeSingleModifier(this, 0, level);
    }
	
}
