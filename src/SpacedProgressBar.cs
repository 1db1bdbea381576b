using UnityEngine;

/// <summary>
/// A row of squares of which the first n are lit, e.g. the levels reached towards the next
/// enhancement.
/// </summary>
public class SpacedProgressBar : MonoBehaviour
{
	public GameObject[] squares;

	public void SetActiveSquares(int count)
	{
		for (int i = 0; i < squares.Length; i++)
		{
			squares[i].SetActive(i < count);
		}
	}
}
