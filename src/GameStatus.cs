/*
 * Awake reads the saved game-status flag, then overwrites it with isNew true. IsNewGameSession
 * therefore reports the value from before this launch.
 */
using UnityEngine;

public class GameStatus : Singleton<GameStatus>
{
	private bool gameIsOld;
	
	private void Awake()
	{
		gameIsOld = PlayerData.Instance.LoadGameStatus();
		PlayerData.Instance.SaveGameStatus(isNew: true, instantSave: true);
	}
	
	public bool IsNewGameSession()
	{
		return ! gameIsOld;
	}
}
