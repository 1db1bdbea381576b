/*
 * Keeps a UILabel showing an energy level: Awake shows 0 and lets the subclass subscribe, and each
 * Notify then reformats the label through the subclass.
 */
using UnityEngine;

public abstract class ELLabelController : MonoBehaviour, IEnergyListener {

    protected UILabel energyLabel;

	void Awake () {
		energyLabel = gameObject.GetComponent<UILabel> ();
        SetEnergyLabel(0);
        Subscribe();   
	}

	void Start ()
	{
	}

	void Update()
	{
    }

    public abstract void Subscribe();

    public void Notify(float el)
    {
        SetEnergyLabel(el);
    }

    protected abstract void SetEnergyLabel(float energyLevel);

    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            // On resume, toggling the object off and on reruns its components' enable logic.
            gameObject.SetActive(false);
            gameObject.SetActive(true);
        }
    }
	
}
