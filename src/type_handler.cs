using UnityEngine;

public class type_handler : MonoBehaviour
{
	/// <summary>
	/// A value read through GetEnemyType.
	/// </summary>
	public int type = 0; //0 = wave, 1 = linear, 

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	public int GetEnemyType()
	{
		return type;
	}
}
