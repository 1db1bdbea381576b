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
	private Achievement left, right;

	public void SetLeftAchievment(Achievement a)
	{
		left = a;
		Update();
	}

	public void SetRightAchievment(Achievement a)
	{
		rightHalf.SetActive(true);
		right = a;
		Update();
	}

	/// <summary>
	/// The window is kept between opens, so the rows follow their achievements while it is shown.
	/// </summary>
	void Update()
	{
		if (left != null) Show(left, leftDescription, leftProgress, leftIcon);
		if (right != null) Show(right, rightDescription, rightProgress, rightIcon);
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
