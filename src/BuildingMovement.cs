using UnityEngine;

/// <summary>
/// Scrolls one roadside building at the speed BuildingPool pushes each frame, and hands it back to
/// the pool once it is a whole row behind the first one.
/// </summary>
public class BuildingMovement : MonoBehaviour
{
	private const float DISPLACEMENT = 43.5f;

	public float TerrainSpeed;
	public bool showing;
	public bool IsRight;

	void Update ()
	{
		transform.position += new Vector3 (0.0f, 0.0f, TerrainSpeed * Time.deltaTime);

		if (showing && transform.position.z < -DISPLACEMENT)
		{
			showing = false;
			NotificationCenter.defaultCenter.postNotification (new BoolNotification (NotificationType.OnSpawnBuilding, IsRight));
		}
	}
}
