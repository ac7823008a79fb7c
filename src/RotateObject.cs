/*
 * Spins the object about one axis chosen by letter, at rotationSpeed degrees per second, and holds
 * still while gameplay reports paused or stopped.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour
{
	public float rotationSpeed;
	public string rotaionAxis;
	
	void Start ()
	{
		
	}
	
	void Update ()
	{
		if(gameplay.isPaused || gameplay.isGameStopped)
			return;
		
		// A value other than X, Y or Z in either case leaves the object unrotated.
		if(rotaionAxis == "X" || rotaionAxis == "x")
		{
			transform.Rotate(new Vector3(rotationSpeed, 0, 0) * Time.deltaTime);
		}
		else if(rotaionAxis == "Y" || rotaionAxis == "y")
		{
			transform.Rotate(new Vector3(0, rotationSpeed, 0) * Time.deltaTime);
		}
		else if(rotaionAxis == "Z" || rotaionAxis == "z")
		{
			transform.Rotate(new Vector3(0, 0, rotationSpeed) * Time.deltaTime);
		}
	}
}
