/*
 * Removes its own GameObject as soon as it wakes. It also offers methods that open a store URL in
 * a new browser window through JavaScript evaluated on the hosting page.
 */
using UnityEngine;

public class PlayOnPhoneController : MonoBehaviour {
	
	public string AndroidURL;
	public string iOSURL;
	public OfflineEnergyGenerator offlineGenerator;
	
	private void Awake()
	{
		Destroy(gameObject);
	}

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void OpenIOSURL()
	{
		// The URL is spliced straight into the JavaScript string passed to the page.
		Application.ExternalEval("window.open('"+iOSURL+"','Hamster Universe')");
	}
	
	public void OpenAndroidURL()
	{
		Application.ExternalEval("window.open('"+AndroidURL+"','Hamster Universe')");
	}
}
