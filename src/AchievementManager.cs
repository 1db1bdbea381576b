/*
 * Keeps the achievement list, counts completions and builds the achievements window grid. Start
 * hooks a counter onto each achievement's completion event, sorts the array by tier and then type,
 * and builds the name and id lookups. A coroutine then waits for a prerequisite manager before
 * starting a once-a-second tick and calling Begin on each achievement. A grid requested before
 * that point is built when setup finishes. Progress is saved on quit, and on pause once setup is
 * done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AchievementManager : MonoBehaviour, IMenuManager {

	public GUIAssetLoader assetLoader;

	private GameObject gridItemPrefab;
	public UIGrid achievementGridNormal;
	public UIGrid achievementGridTelviVia;

	public Achievement[] availableAchievements;

	/// <summary>
	/// Both lookups are filled once, after the sort, from availableAchievements. Entries added to
	/// the array later are not found here.
	/// </summary>
	private Dictionary<string, Achievement> achiDict = new Dictionary<string, Achievement>();
	private Dictionary<uint, Achievement> telviViaAchiDict = new Dictionary<uint, Achievement>();

	public AchievementsWindowBottomLine awblNormal;
	public AchievementsWindowBottomLine awblTelviVia;

	public string TelviviaPlayerName { get; private set; }
	public Texture2D TelviviaPlayerPicture { get; private set; }

	public string TelviviaErrorMessage { get; private set; }

	public UILabel achiCompletedLbl;
	private static string achiLabelFormat = "Total: {0}/{1} completed";
	/// <summary>
	/// Raised by IncrementCompleteAchiCounter. It is shown against availableAchievements.Length in
	/// the window label.
	/// </summary>
	private int completedAchiCount = 0;

	public int CompletedAchiCount {
		get {
			return completedAchiCount;
		}
		set {
			completedAchiCount = value;
		}
	}

	private bool isInited = false;
	/// <summary>
	/// Set when ActivateUI runs before FullyInitialize has finished, so the grid is built at the
	/// end of setup and not before.
	/// </summary>
	private bool gridRequested = false;

	void Awake() {
		
	}

	// Use this for initialization
	void Start () {
		// The subscription only needs the objects, so doing it before the sort changes nothing.
		SubscribeForCompletionEvents();

		System.Array.Sort(availableAchievements, new AchievementComparer());

		SetUpAchievementDictionaries();
		StartCoroutine(FullyInitialize());

	}

	IEnumerator FullyInitialize() {
		// Polls every 0.2 seconds. Nothing below runs until a manager exists, including the
		// periodic tick and Begin.
		while(PrerequisiteManager.GetNewestManager()==null) {
			yield return new WaitForSeconds(0.2f);
		}

		// The first tick comes after one second, then one follows every second.
		InvokeRepeating("ExecuteAchievementsPeriodic", 1, 1f);

		SetConcreteAchievementTypes();

		if(gridRequested)
			SetUpGrid();
		isInited = true;
	}

	/// <summary>
	/// Returns null for an unknown name.
	/// </summary>
	public Achievement GetAchievementByName(string name) {
		
		if(achiDict.ContainsKey(name))
			return achiDict[name];
		
		return null;
	}

	public void ActivateUI() {
		if(isInited)
			SetUpGrid();
		else
			gridRequested = true;
	}



	/// <summary>
	/// Ids with no registered achievement are ignored. It only ever completes an achievement: an
	/// unlocked status of false never reverts one that is already complete.
	/// </summary>
	public void CheckTelviViaAchiStatus(uint id, bool unlockedStatus) {
		if(!telviViaAchiDict.ContainsKey(id))
			return;

		Achievement foundAchi = telviViaAchiDict[id];
		if(foundAchi.IsComplete()!=unlockedStatus) {
			if(unlockedStatus) { // only case left is checked to be at true
				foundAchi.Complete();
			}
		}

	}
	/// <summary>
	/// SetUpWindow must run before the label and the grid are touched, because it rebinds
	/// achievementGridNormal and achiCompletedLbl to the freshly loaded window. With 3 of 10 done,
	/// the label reads "Total: 3/10 completed".
	/// </summary>
	private void SetUpGrid() {
		gridRequested = false;

		if(gridItemPrefab==null)
			gridItemPrefab = assetLoader.LoadAchievementGridPrefab();

		SetUpWindow();

		achiCompletedLbl.text = string.Format(achiLabelFormat, completedAchiCount, availableAchievements.Length);

		SetUpSingleGrid(achievementGridNormal, availableAchievements);
	}


	/// <summary>
	/// Each row holds two achievements, i and i+1. With 5 achievements, rows are made at i=0, 2 and
	/// 4, and the last row has only a left entry. Rows are linked both ways as vertical neighbours,
	/// in sorted order.
	/// </summary>
	private void SetUpSingleGrid(UIGrid achievementGrid, Achievement[] availableAchievements) {
		AchievementGridItem prev = null;
		AchievementGridItem current = null;
		
		for(int i=0; i<availableAchievements.Length; i+=2) {
			prev = current;
			current = CreateAchievementGridItem(i, achievementGrid, availableAchievements);
			
			if(prev!=null) {
				
				current.topNeighbour = prev;
				prev.bottomNeighbour = current;
				
			}
		}
		
		AddLine();
		
		achievementGrid.Reposition();
		achievementGrid.gameObject.SetActive(true);
	}

	private void SetUpWindow() {
		AchievementsWindowManager awm = assetLoader.LoadAchievementsWindow().GetComponent<AchievementsWindowManager>();
		
		achievementGridNormal = awm.achievementGrid_N;
		achievementGridTelviVia = awm.achievementGrid_X;
		
		awblNormal = awm.awbl_N;
		awblTelviVia = awm.awbl_X;
		
		achiCompletedLbl = awm.achiCompletedLbl;
	}

	/// <summary>
	/// Waits one second and then lays the grid out again.
	/// </summary>
	protected IEnumerator RepositionCoroutine(UIGrid achievementGrid) {
		
		yield return new WaitForSeconds(1f);
		achievementGrid.Reposition();
	}

	#region Achievement Completing stuff

	private void SubscribeForCompletionEvents() {
		foreach(Achievement a in availableAchievements) {
			a.AchievementCompleteEvent += IncrementCompleteAchiCounter;
		}
	}

	/// <summary>
	/// The handler removes itself after the first call, so each achievement adds to the count at
	/// most once. The label is refreshed only if a window has already bound it.
	/// </summary>
	private void IncrementCompleteAchiCounter(Achievement source) {
		completedAchiCount += 1;
		source.AchievementCompleteEvent -= IncrementCompleteAchiCounter;

		if(achiCompletedLbl!=null) {
			achiCompletedLbl.text = string.Format(achiLabelFormat, completedAchiCount, availableAchievements.Length);
		}
	}

	#endregion


	#region SETUP

	private void ExecuteAchievementsPeriodic() {
		foreach(Achievement a in availableAchievements) {
			a.ExecutePeriodic();
		}
	}

	/// <summary>
	/// Called once from FullyInitialize, after the prerequisite manager exists.
	/// </summary>
	private void SetConcreteAchievementTypes() {
		for(int i=0; i<availableAchievements.Length; i++) {
			availableAchievements[i].Begin();
		}
	}

	private void SetUpAchievementDictionaries() {
		foreach(Achievement i in availableAchievements) {
			// A later achievement with the same name or Telvivia id replaces the earlier entry.
			achiDict[i.name] = i;
			if(i.isTelviViaAchievment)
				telviViaAchiDict[i.telviViaId] = i;
		}

	}

	#endregion


	#region Win-dependent data configuration

	/// <summary>
	/// Parents the item to the grid and resets its local position and scale so the grid controls
	/// the layout. The right slot stays empty when number is the last index.
	/// </summary>
	private AchievementGridItem CreateAchievementGridItem(int number, UIGrid achievementGrid, Achievement[] availableAchievements) {
		GameObject gridItemObject = Instantiate(gridItemPrefab);
		AchievementGridItem gridItem = gridItemObject.GetComponent<AchievementGridItem>();
				
		gridItemObject.transform.parent = achievementGrid.transform;
		gridItemObject.transform.localPosition = Vector3.zero;
		gridItemObject.transform.localScale = Vector3.one;
	
		
		gridItem.SetLeftAchievment(availableAchievements[number]);
		if(number+1<availableAchievements.Length) {
			gridItem.SetRightAchievment(availableAchievements[number+1]);
		}
		
		return gridItem;
	}

	private void AddLine() {
	}
	#endregion


	#region SAVE

	private void SaveAchievementsProgress() {
		foreach(Achievement a in availableAchievements) {
			a.SaveProgress();
		}
	}

	void OnApplicationQuit ()
	{
		SaveAchievementsProgress();
	}
	
	/// <summary>
	/// Pauses before setup has finished do not save. Quitting always saves.
	/// </summary>
	void OnApplicationPause (bool pause) {
		if(pause && isInited) {
			SaveAchievementsProgress();
		}
	}

	#endregion

	/// <summary>
	/// Orders by tier ascending, then by type through its CompareTo. The same reference compares
	/// equal straight away.
	/// </summary>
	private class AchievementComparer: IComparer<Achievement> {
		
		public int Compare(Achievement x, Achievement y) {
			if(x==y)
				return 0;
			
			int comparison = compareByTier(x,y);
			if(comparison==0)
				return compareByType(x,y);
			
			return comparison;
		}
		
		private int compareByTier(Achievement x, Achievement y) {
			if(x.tier > y.tier)
				return 1;
			if(x.tier < y.tier)
				return -1;
			return 0;
		}
		
		private int compareByType(Achievement x, Achievement y) {
			return x.type.CompareTo(y.type);
		}
	}
}
