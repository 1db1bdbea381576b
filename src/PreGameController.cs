/*
 * Start-up controller kept as the static Instance. Awake sets the frame rate and sleep behaviour
 * and initializes the timekeeper and the rate popup. Start then schedules the rate popup check
 * after half a second and the options setup after five seconds. Each frame, Escape first
 * force-closes every registered active closeable, and it opens the quit popup only if none
 * reported closing.
 */
using UnityEngine;
using System.Collections.Generic;

public class PreGameController : MonoBehaviour
{	
	static int lowMemoryThreshold = 800;
	
	public static bool isLowMemoryDevice;
	
	public RatePopupController rateWindow;
	public OptionsController optCont;
	
	List<ICloseable> closeables;
	
	public static PreGameController Instance
	{
		get
		{
			return instanceInner;
		}
		private set
		{
			instanceInner = value;
		}
	}
	
	private static PreGameController instanceInner;
	
	public GUIAssetLoader assetLoader;
	
	private QuitPopupController quitPopupInner;
	private static System.Predicate<ICloseable> dg;
	
	QuitPopupController quitPopup
	{
		// Falls back to asking the asset loader each time no controller was assigned.
		get
		{
			if (quitPopupInner != null)
				return quitPopupInner;
			
			return assetLoader.GetQuitScreenController();
		}
		set
		{
			quitPopupInner = value;
		}
	}
	
	public void AddCloseable (ICloseable cl)
	{
		if (closeables == null)
		{
			closeables = new List<ICloseable>();
		}
		closeables.Add(cl);
	}
	
	void Awake()
    {
        Instance = this;
		Timekeeper.Instance.Init();
		Application.targetFrameRate = 30;
        // A timeout of -1 keeps the screen from dimming while the game runs.
        Screen.sleepTimeout = -1;
		if (rateWindow != null)
		{
			rateWindow.Initialize();
		}
    }
	
	void Start () 
	{
		// Invoke looks methods up by name, so renaming either method breaks these calls.
		Invoke("LaggyStart", 0.5f);
		Invoke("LaterStart", 5);
	}
	
	void LaggyStart()
	{
		// Every start is a potential call of the rate popup, which opens once enough have gathered.
		int rateCalls = PlayerData.Instance.LoadPotentialRateWindowCalls() + 1;
		PlayerData.Instance.SavePotentialRateWindowCalls(rateCalls);
		if (rateWindow == null)
			rateWindow = assetLoader.LoadRateScreen().GetComponent<RatePopupController>();
		// If the stored count was 6, this start makes it 7; with showFrequency 7 the popup opens
		// and the count goes back to 0.
		if (rateWindow.AttemptToShow(rateCalls))
			PlayerData.Instance.SavePotentialRateWindowCalls(0);
	}
	
	void LaterStart ()
	{
		if (!optCont)
		{
			GameObject opt = ScriptPool.GetInstance().assetLoader.LoadOptionsWindow();
			optCont = opt.GetComponent<OptionsWindowManager>().connectionOptionsController;
		}
		
		optCont.Initialize();
	}
	
	
	
	void Update()
	{
		AttemptToQuit();
	}
	
	void AttemptToQuit()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (CloseWindows())
				return;
            quitPopup.Open();
		}
	}
	
	bool CloseWindows()
	{
		bool ret = false;
		if (closeables != null)
		{
			// Inactive entries are pruned first, then every remaining one is asked to close, not
			// just the first.
			closeables.RemoveAll(x => x.IsActive() == false);
			
			foreach (var cl in closeables) {
				bool r = cl.ForceClose();
				if (!ret && r)
				{
					ret = true;
				}
			}
			
		}
		
		return ret;
	}
	
	
}
