/*
 * Keeps a fixed pool of building instances that scroll past the player, and places each new
 * building on the left or right side. Start builds the pool from the prefab array, places the
 * first six buildings, and subscribes to notifications. Each OnSpawnBuilding notification reuses
 * the first building that is not showing and puts it one row past the last placed building.
 * Notifications for hits, touch, destruction and play-again switch SpeedState, and Update blends
 * the current car's speed from that state. Every frame, Update writes the resulting speed to every
 * pooled building's BuildingMovement.
 */
using UnityEngine;

public class BuildingPool : MonoBehaviour
{
	private const float SMOOTH_CHANGE = 0.02f;
	private const float DISPLACEMENT = 43.5f;
	private const float SPEED_INCREMENT = 1.0f;

	public GameObject[] BuildingsPrefab = new GameObject[3];
	private BuildingMovement BuildingLogic;
	private GameObject[] Buildings;

	/// <summary>
	/// The speeds are negative and indexed by the player car read in Start, so that index must be
	/// valid for all four speed tables.
	/// </summary>
	public float[] BuildingsActualSpeed = new float[4] { -12,-14,-16,-18 };

	public float[] BackHitSpeed = new float[4] { -5, -7, -9, -11 };
	public float[] SideHitSpeed = new float[4] { -9, -11, -13, -15 };
	public float[] TouchScreenSpeed = new float[4] { -17, -19, -21, -23 };

	public int PoolSize = 12;

	private float buildingPosition = 42.0f;
	private int buildingsQuantity = 6;
	private int counterForNextPosition = 2;
	private Transform lastBuilding;
	private enum eDiferentSpeeds
	{
		kPlayerHitBack = 0,
		kTouchedScreen,
		kReturnToNormal,
		kPlayerDestroyed,
		kNoState
	};


	private eDiferentSpeeds SpeedState;
	private bool					isRight;
	private float					restartTime;
	private float					backupFullSpeed;
	private int						playerCar;

	void Start ()
	{
		buildingPosition *= BuildingsPrefab.Length;

		playerCar = SingletonPlayerPref.Instance.PlayerCar;

		// This is the target that kReturnToNormal blends back to, and OnSpeedUp lowers it together
		// with the tables.
		backupFullSpeed = BuildingsActualSpeed [playerCar];

		lastBuilding = null;
		ChangeState(eDiferentSpeeds.kNoState);
		int buildingIndex = 0;
		Buildings = new GameObject[PoolSize];
		Transform parent = GameObject.Find("GameLogic").transform;
		// Prefabs are used in turn, so 3 prefabs and a PoolSize of 12 give the order 0,1,2,0,1,2,…
		// with four copies of each, all inactive under the GameLogic object.
		for(int i = 0; i < PoolSize; i++ )
		{
			if(buildingIndex == BuildingsPrefab.Length) {
				buildingIndex = 0;
			}

		    Buildings[i] = Instantiate (BuildingsPrefab[buildingIndex], Vector3.zero, Quaternion.identity) as GameObject;
		    Buildings[i].transform.parent = parent;
			Buildings[i].SetActive (false);

			buildingIndex++;
		}

		// This call needs the pool filled first and reads the first buildingsQuantity entries, so
		// PoolSize must be at least 6.
		FirstBuildings ();

		NotificationCenter.defaultCenter.addListener(OnPlayerDestroyed, NotificationType.OnPlayerDestroyed);
		NotificationCenter.defaultCenter.addListener (OnPressedPlayAgain, NotificationType.OnPressedPlayAgain);

		NotificationCenter.defaultCenter.addListener(OnPlaceBuilding, NotificationType.OnSpawnBuilding);
		NotificationCenter.defaultCenter.addListener(OnSpeedUp, NotificationType.OnSpeedUp);
		NotificationCenter.defaultCenter.addListener(OnTouchedScreen, NotificationType.OnTouchedScreen);

		NotificationCenter.defaultCenter.addListener(OnPlayerHitFromBack, NotificationType.OnPlayerHitFromBack);
		NotificationCenter.defaultCenter.addListener(OnPlayerHitFromSide, NotificationType.OnPlayerHitFromSide);
	}

	void OnDestroy(){
		NotificationCenter.defaultCenter.removeListener(OnPlayerDestroyed, NotificationType.OnPlayerDestroyed);
		NotificationCenter.defaultCenter.removeListener (OnPressedPlayAgain, NotificationType.OnPressedPlayAgain);

		NotificationCenter.defaultCenter.removeListener(OnPlaceBuilding, NotificationType.OnSpawnBuilding);
		NotificationCenter.defaultCenter.removeListener(OnSpeedUp, NotificationType.OnSpeedUp);
		NotificationCenter.defaultCenter.removeListener(OnTouchedScreen, NotificationType.OnTouchedScreen);

		NotificationCenter.defaultCenter.removeListener(OnPlayerHitFromBack, NotificationType.OnPlayerHitFromBack);
		NotificationCenter.defaultCenter.removeListener(OnPlayerHitFromSide, NotificationType.OnPlayerHitFromSide);
	}

	void Update ()
	{
		if(SpeedState == eDiferentSpeeds.kPlayerDestroyed)
		{
			// The 0.02 factor makes the lerp fraction grow slowly, and each frame lerps from the
			// current speed toward 0. This state never exits on its own; only another notification
			// changes it.
			restartTime += Time.deltaTime * SMOOTH_CHANGE;
			if(restartTime < 1.0f)
			{
				BuildingsActualSpeed[playerCar] = Mathf.Lerp(BuildingsActualSpeed[playerCar], 0, restartTime);
			}
		}
		else if(SpeedState == eDiferentSpeeds.kTouchedScreen)
		{
			BuildingsActualSpeed[playerCar] = TouchScreenSpeed[playerCar];
		}
		else if(SpeedState == eDiferentSpeeds.kPlayerHitBack)
		{
			// This uses full deltaTime, so the slowdown lasts about one second before the handoff
			// to kReturnToNormal.
			restartTime += Time.deltaTime;
			if(restartTime < 1.0f)
			{
				BuildingsActualSpeed[playerCar] = Mathf.Lerp(BuildingsActualSpeed[playerCar], BackHitSpeed[playerCar], restartTime);
			}
			else
			{
				ChangeState(eDiferentSpeeds.kReturnToNormal);
				restartTime = 0;
			}
		}
		else if(SpeedState == eDiferentSpeeds.kReturnToNormal)
		{
			// restartTime reaches 1 only after 50 seconds of accumulated frame time. Each frame
			// lerps from the current value, so the speed closes a growing share of the remaining
			// gap well before then.
			restartTime += Time.deltaTime * SMOOTH_CHANGE;
			if(restartTime < 1.0f)
			{
				BuildingsActualSpeed[playerCar] = Mathf.Lerp(BuildingsActualSpeed[playerCar], backupFullSpeed, restartTime);
			}
			else
			{
				restartTime = 0.0f;
				ChangeState(eDiferentSpeeds.kNoState);
			}
		}

		// Inactive and hidden buildings are updated too, so every pooled building always has the
		// current speed.
		for(int i = 0; i < PoolSize; i++)
		{
			BuildingLogic = Buildings[i].GetComponent<BuildingMovement>();
			BuildingLogic.TerrainSpeed = BuildingsActualSpeed[playerCar];
		}
	}

	void FirstBuildings ()
	{
		// The z position advances only after a right-side building, so each left/right pair shares
		// a row. Buildings 0 and 1 sit at z 0, buildings 2 and 3 at 43.5, and buildings 4 and 5 at
		// 87.
		float auxBuildingPosition = 0.0f;

		for(int i = 0; i < buildingsQuantity; i++)
		{
			Buildings[i].SetActive(true);

			Buildings[i].transform.position = new Vector3(0.0f, 0.0f, auxBuildingPosition);
			Buildings[i].GetComponent<BuildingMovement>().showing = true;

			if(isRight){
                foreach (Transform child in Buildings[i].transform)
				{
					// A right-side building is mirrored by negating each child's x. Children
					// tagged "Anuncios" get zero rotation, and other children are turned -180
					// degrees about y.
					child.position = new Vector3(child.position.x * -1, child.position.y, child.position.z);

					if(child.tag == "Anuncios"){
						child.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
					}else{
						child.eulerAngles = new Vector3(0.0f, -180.0f, 0.0f);
					}
				}

				auxBuildingPosition+= DISPLACEMENT;
				BuildingLogic = Buildings[i].GetComponent<BuildingMovement>();
				BuildingLogic.IsRight = true;
			}

			// After the six toggles isRight ends false, and lastBuilding ends at the last placed
			// building, the one at z 87.
			isRight = !isRight;
			lastBuilding = Buildings[i].transform;
		}
	}

	void OnPlaceBuilding (Notification note)
	{
		// The notification must be a BoolNotification whose varBool picks the right side.
		BoolNotification newNote = note as BoolNotification;
		isRight = newNote.varBool;

		int index = -1;
		for(int i = 0; i < Buildings.Length; i++)
		{
			if(!Buildings[i].GetComponent<BuildingMovement>().showing)
			{
				index = i;
				break;
			}
		}

		// If every pooled building is showing, the request is dropped.
		if(index >= 0)
		{
			ConfigureBuilding(index, isRight);
		}
	}

	void ConfigureBuilding (int buildingIndex, bool sendIfRight)
	{
		float x = 0.0f;
		// counterForNextPosition starts at 2, so the first placement starts a new row. The row z
		// is read from the last building's current position. For example, a last building at 87
		// gives 130.5, and the next placement reuses 130.5.
		if(counterForNextPosition == 2){
			counterForNextPosition = 0;
			buildingPosition = lastBuilding.position.z + DISPLACEMENT;
		}

		counterForNextPosition++;
		Buildings[buildingIndex].GetComponent<BuildingMovement>().showing = true;
		Buildings[buildingIndex].transform.position = new Vector3(0.0f, 0.0f, buildingPosition);

		if(sendIfRight) {
			foreach (Transform child in Buildings[buildingIndex].transform) {
				// The absolute value forces x positive whichever side the instance was used on
				// before. The left branch negates only positive x, so x always ends at or below
				// zero there.
				x = Mathf.Abs(child.position.x);
				child.position = new Vector3(x, child.position.y, child.position.z);

				if(child.tag == "Anuncios"){
					child.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
				}else{
					child.eulerAngles = new Vector3(0.0f, -180.0f, 0.0f);
				}
			}
		} else {
			foreach (Transform child in Buildings[buildingIndex].transform) {
				if (child.position.x > 0) {
					child.position = new Vector3 (child.position.x * -1, child.position.y, child.position.z);
				}
				// On the left side every child gets zero rotation, whatever its tag.
				if(child.tag == "Anuncios"){
					child.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
				}else{
					child.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
				}
			}
		}

		BuildingLogic = Buildings[buildingIndex].GetComponent<BuildingMovement>();
		BuildingLogic.IsRight = sendIfRight;
		lastBuilding = Buildings[buildingIndex].transform;
	}

	void OnSpeedUp (Notification note) 
	{
		// Subtracting makes the speeds more negative, so movement is faster. For example, car 0
		// goes from -12 to -13. The notification's payload is ignored.
		BuildingsActualSpeed [playerCar] -= SPEED_INCREMENT;
		BackHitSpeed [playerCar] -= SPEED_INCREMENT;
		SideHitSpeed [playerCar] -= SPEED_INCREMENT;
		TouchScreenSpeed [playerCar] -= SPEED_INCREMENT;
		backupFullSpeed -= SPEED_INCREMENT;
	}

	void OnTouchedScreen (Notification note)
	{
		BoolNotification newNote = note as BoolNotification;
		if(newNote.varBool)
		{
			ChangeState(eDiferentSpeeds.kTouchedScreen);
		}
		else
		{
			// restartTime is not reset here, so the blend back resumes from whatever value it last
			// held.
			ChangeState(eDiferentSpeeds.kReturnToNormal);
		}
	}

	void OnPlayerHitFromBack (Notification note)
	{
		restartTime = 0;
		ChangeState(eDiferentSpeeds.kPlayerHitBack);
	}

	void OnPlayerHitFromSide (Notification note)
	{
		// Side hits are ignored while the screen is touched. Otherwise the speed jumps straight to
		// SideHitSpeed and then blends back to backupFullSpeed.
		if(SpeedState != eDiferentSpeeds.kTouchedScreen)
		{
			restartTime = 0;
			BuildingsActualSpeed[playerCar] = SideHitSpeed [playerCar];
			ChangeState(eDiferentSpeeds.kReturnToNormal);
		}
	}

	void OnPlayerDestroyed (Notification note)
	{
		restartTime = 0;
		ChangeState(eDiferentSpeeds.kPlayerDestroyed);
	}

	void OnPressedPlayAgain (Notification note)
	{
		// This blends from the current speed, which is near zero after destruction, back up to
		// backupFullSpeed.
		restartTime = 0f;
		ChangeState(eDiferentSpeeds.kReturnToNormal);
	}

	void ChangeState(eDiferentSpeeds _state)
	{
		SpeedState = _state;
	}
}
