using UnityEngine;

public class AchievementsWindowManager : WindowManager {
	
	public AchievementsWindowBottomLine awbl_N;
	public AchievementsWindowBottomLine awbl_X;
	
	public UIPanel panel_N;
	public UIGrid achievementGrid_N;
	public UIGrid achievementGrid_X;
	public UILabel achiCompletedLbl;
	
	public GameObject TelviviaBoard;
	public UIButton signInButton;
	public UILabel telviViaPlayerName;
	private string telviViaPlayerNameTxt;
	public UITexture telviViaPlayerPicture;
	public GameObject telviviaTab;
	public GameObject normalTab;
	
	public GameObject achisTotalBoard;
	public UISprite background;
	
	private Texture2D telviViaPlayerPic;
	private bool logInInfoChanged;
	
	public UILabel telviViaErrorText;
	private bool errorTextChanged;
	private string errorBoxText = string.Empty;
	
	public GameObject signedOutUI;
	public GameObject signedInUI;
	

	private AchievementManager manager;

	// Use this for initialization
	void Start () {
		// The Telvivia board and both tabs are always hidden here.
		TelviviaBoard.SetActive(false);
		telviviaTab.SetActive(false);
		normalTab.SetActive(false);
		
		// Fills the space the hidden Telvivia UI leaves: the total board moves up 80 units and the
		// background grows 175.
		achisTotalBoard.transform.localPosition += Vector3.up * 80;
		
		background.height += 175;

		// The panel grows 80 in height, and its centre moves up 40 so the bottom edge stays where
		// it was.
		panel_N.SetRect(panel_N.clipOffset.x, panel_N.clipOffset.y+40, panel_N.width, panel_N.height+80);
	}
	
	void OnDestroy() {	
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private void UpdateUI() {
	}
}
