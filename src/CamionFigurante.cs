/*
 * Moves the object along x at speed units per second, and sends it back to startX once it passes
 * limitX in its direction of travel.
 */
using UnityEngine;

public class CamionFigurante : MonoBehaviour 
{
	public float speed;
	public float startX;
	public float limitX;

	private Vector3 auxPosition;
	
	void Update () 
	{
		auxPosition = transform.position;
		auxPosition.x += speed * Time.deltaTime;

		if ((speed > 0 && auxPosition.x > limitX)
		    || (speed < 0 && auxPosition.x < limitX))  {
			auxPosition.x = startX;
		}
		
		transform.position = auxPosition;
	}
}
