/*
 * Shows one face out of a set, chosen by the speed band the given speed falls in, and keeps it for
 * at least delay seconds. The last speed seen during that wait is checked again when the wait
 * ends.
 */
using UnityEngine;


public class FacePicker : MonoBehaviour {
	
	public GameObject[] faces;
	
	public float[] speedThresholds;
	
	public float delay = 1f;
	
	private bool canChange =  true;
	
	private float speedCache;
	
	private float upperLimit = -1;
	private float lowerLimit = -1;
	
	
	public void ChooseFace(float speed) {
		speedCache = speed;
		if(!canChange){ return ;}
		
		// A speed still inside the current face's band needs no change.
		if(speed >= lowerLimit && speed <= upperLimit)
		{ return ;}
		
		int chosenFace = SelectFace(speed);
		
		ChangeToFace(chosenFace);
		
		canChange = false;
		Invoke("AllowFaceChange", delay);
	}
	
	void AllowFaceChange()
	{
		canChange = true;
		ChooseFace(speedCache);
	}
	
	
	
	int SelectFace(float speed)
	{
		// The first threshold at or above the speed picks its index; thresholds {5, 10} with three
		// faces map 7 to face 1 and 12 to face 2.
		int chosenFace = faces.Length - 1;
		
		for(int i = 0; i < speedThresholds.Length; i++)
		{
			if(speed <= speedThresholds[i])
			{
				chosenFace = i;
				break;
			}
		}
		
		return chosenFace;
	}
	
	void ChangeToFace(int face_num)
	{
		for(int i = 0; i < faces.Length; i++)
		{
			if(i == face_num)
			{
				if(i == 0)
				{
					lowerLimit = 0;
				}
				else
				{
					lowerLimit = speedThresholds[i - 1];
				}
				
				upperLimit = i < speedThresholds.Length ? speedThresholds[i] : float.MaxValue;
				
				faces[i].SetActive(true);
			}
			else
			{	faces[i].SetActive(false); }
		}
		
	}
}
