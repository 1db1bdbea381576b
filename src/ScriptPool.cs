/*
 * Acts as a scene-wide registry. The first ScriptPool to wake becomes the static instance returned
 * by GetInstance, exposing references assigned in the inspector. Every Awake, including those of
 * later instances, finds the hamster click listener and hamster object by tag and caches them in
 * static fields. ForceUpdateHamsterGO re-finds the cached hamster object and NullifyHamsterGO
 * clears it.
 */
using UnityEngine;

public class ScriptPool : MonoBehaviour
{
	private static ScriptPool instance;
	
	public LotteryWindow			lottery_Window;
	public UIScrollBar              achievementsWindowHiddenScrollBar;
	public UIScrollView				achievementsWindowScrollView;
	public SuperModeToggle			superModeToggle;
	public GameObject				itemGroupsObject;
	public LotteryWindowAccess		lotteryWindowAccess;
	public OfflineEnergyGenerator	offlineEnergyGenerationController;
	public TaskUIController			taskUIController;
	public TaskManager				taskManager;
	public GameObject				mainEnergyIcon;
	public LotteryController		lotteryController;
	public BackgroundLookController	mainBGController;
	public GUIAssetLoader			assetLoader;
	public AchievementManager		achiManager;
	public InAppManager				IAPManager;
	public MenuBarInAppsButton		inAppsButton;
	public HamsterRunAnimationTrigger hamsterAnimationController;
    public GameObject               mainBackground;
    public GameObject               backgroundBlockingCollider;
	
	/// <summary>
	/// These fields are static, so they are reachable without an instance and shared by all
	/// ScriptPool objects.
	/// </summary>
	private static ClickListener	HamsterCL;
	private static GameObject		HamsterGO;
	
	private static string clickListenerGOTag = "HamsterCL";
	private static string HamsterTag = "Hamster";
	
	
	private void Awake()
	{
		// An active object tagged "HamsterCL" must exist at Awake, because its component is read
		// directly on the next line.
		GameObject temp 	= GameObject.FindGameObjectWithTag( clickListenerGOTag );
		HamsterCL		 	= temp.GetComponent<ClickListener>();
		HamsterGO 			= GameObject.FindGameObjectWithTag( HamsterTag );

		// Later instances still overwrite the static hamster references above but never replace
		// instance.
		if (instance == null) {
			instance = this;
		}
	}
	
	
	public static ClickListener GetHamsterCL()
	{
		return HamsterCL;
	}
	
	
	public static GameObject GetHamsterGameObject()
	{
		return HamsterGO;
	}
	
	
	public static ScriptPool GetInstance()
	{
		return instance;
	}
	
	
	public static void ForceUpdateHamsterGO()
	{
		// Use after the hamster object has been replaced; the field becomes null if no active
		// object carries the tag.
		HamsterGO = GameObject.FindGameObjectWithTag( HamsterTag );
	}
	
	
	public static void NullifyHamsterGO()
	{
		HamsterGO = null;
	}
}
