/*
 * An abstract popup base. It signs up with the Deactivator on Awake and registers as closeable
 * with PreGameController on Start. Open shows the popup and passes itself to the Deactivator's
 * disable request, and Close hides it and passes itself to the enable request.
 */
using UnityEngine;

public abstract class PopupController : MonoBehaviour, ICloseable, IDeactivatable, IStateful
{
	public BoxCollider screenCoverer;
	public GUIAssetLoader assetLoader;
	public AudioClip buttonClickSound;

	#region ICloseable partial implementation
	
	public abstract bool ForceClose();
	
	#endregion
	
	protected virtual void Awake()
	{
		Singleton<Deactivator>.Instance.SignUp(this);
	}
	
	protected virtual void Start()
	{
		PreGameController.Instance.AddCloseable(this);
	}

	protected virtual void Update()
	{
	}

	public virtual void Open()
	{
		gameObject.SetActive(true);
		
		Singleton<Deactivator>.Instance.ProcessDisableRequest(this);
	}
	
	protected virtual void Close()
	{
		gameObject.SetActive(false);

		Singleton<Deactivator>.Instance.ProcessEnableRequest(this);
	}
	
	#region IDeactivable implementation
	public void ForceOn()
	{
	}
	
	public void ForceOff()
	{
	}
	#endregion
	
	#region IStateful implementation
	
	public bool IsActive()
	{
		// Unity's overloaded equality makes a destroyed component compare equal to null, so a
		// destroyed popup reports that it is inactive.
		if(this == null || gameObject == null)
		{
			return false;
		}
		
		return true;
	}
	
	#endregion
}
