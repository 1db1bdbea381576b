using UnityEngine;

/// <summary>
/// One row of the achievements window: two achievements side by side, each with its description,
/// progress and icon, linked to the rows above and below.
/// </summary>
public class AchievementGridItem : MonoBehaviour
{
	public AchievementGridItem topNeighbour;
	public AchievementGridItem bottomNeighbour;

	public UILabel leftDescription, rightDescription;
	public UILabel leftProgress, rightProgress;
	public UISprite leftIcon, rightIcon;
	/// <summary>
	/// The right half stays hidden on a row that holds one achievement.
	/// </summary>
	public GameObject rightHalf;

	private static string progressFormat = "{0}/{1}";

	public void SetLeftAchievment(Achievement a)
	{
		Show(a, leftDescription, leftProgress, leftIcon);
	}

	public void SetRightAchievment(Achievement a)
	{
		rightHalf.SetActive(true);
		Show(a, rightDescription, rightProgress, rightIcon);
	}

	void Show(Achievement a, UILabel description, UILabel progress, UISprite icon)
	{
		description.text = a.GetDescription(true);
		progress.text = a.Completed ? "Completed" : string.Format(progressFormat, CustomFormatter.getFormattedFloat(a.Progress), CustomFormatter.getFormattedFloat(a.criterion));
		if (a.icon != null)
		{
			icon.spriteName = a.icon.name;
		}
	}
}
