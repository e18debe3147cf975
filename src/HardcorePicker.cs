using UnityEngine;

public class HardcorePicker : MonoBehaviour 
{
	/// <summary>
	/// Hard-mode chapter button items, set in the inspector.
	/// </summary>
	public tk2dUIItem hcBtn1;
	public tk2dUIItem hcBtn2;
	public tk2dUIItem hcBtn3;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void tweenIn()
	{

	}

	public void tweenOut()
	{

	}

	void initButtons()
	{
	}

}
