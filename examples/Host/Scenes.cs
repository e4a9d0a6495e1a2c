// The host's part of the game's scenes: objects built from the real classes and set up as Unity's
// Inspector would set them. A prefab is an object the host keeps inactive.
using UnityEngine;

public static class Build
{
	public static GameObject Part(string name, GameObject parent, Vector3 offset)
	{
		GameObject part = new GameObject(name);
		part.transform.parent = parent.transform;
		part.transform.position = parent.transform.position + offset;
		return part;
	}

	public static GameObject Prefab(string name)
	{
		GameObject prefab = new GameObject(name);
		prefab.SetActive(false);
		return prefab;
	}

	/// <summary>Runs frames of 1/60 s for about that many seconds.</summary>
	public static void Run(float seconds)
	{
		for (int frames = (int)System.Math.Round(seconds * 60); frames > 0; frames--)
		{
			FrameLoop.Step(1 / 60f);
		}
	}
}

/// <summary>The road: the building pool, the player's car, one enemy car and the background truck.</summary>
public class GameScene
{
	public readonly BuildingPool Pool;
	public readonly PlayerControls Player;
	public readonly EnemyBehaviour Enemy;
	public readonly CamionFigurante Truck;

	public GameScene()
	{
		Pool = new GameObject("GameLogic").AddComponent<BuildingPool>();
		for (int i = 0; i < Pool.BuildingsPrefab.Length; i++)
		{
			GameObject building = Build.Prefab("Building" + i);
			building.AddComponent<BuildingMovement>();
			Build.Part("Block", building, new Vector3(-9, 6, 0));
			Build.Part("Billboard", building, new Vector3(-6, 9, 0)).tag = "Anuncios";
			Pool.BuildingsPrefab[i] = building;
		}

		GameObject explosion = Build.Prefab("Explosion");
		explosion.AddComponent<ParticleSystem>().duration = 1.5f;
		explosion.AddComponent<DestroyExplosion>();

		GameObject car = new GameObject("Player") { tag = "Player" };
		Rigidbody carBody = car.AddComponent<Rigidbody>();
		carBody.mass = 20;
		carBody.useGravity = false;
		carBody.constraints = RigidbodyConstraints.FreezeAll;
		car.AddComponent<Collider>();
		car.AddComponent<AudioSource>().Play();
		car.AddComponent<Renderer>();
		Player = car.AddComponent<PlayerControls>();
		foreach (string wheels in new[] { "FrontWheels", "BackWheels" })
		{
			GameObject part = Build.Part(wheels, car, Vector3.zero);
			part.AddComponent<Animator>();
			part.AddComponent<Renderer>();
		}
		Player.Engine = Build.Part("Engine", car, new Vector3(-0.3f, 0, -1)).AddComponent<ParticleEmitter>();
		Player.SecondEngine = Build.Part("SecondEngine", car, new Vector3(0.3f, 0, -1)).AddComponent<ParticleEmitter>();
		Player.ShadowTexture = Build.Part("Shadow", car, Vector3.zero);
		Player.StartPosition = new GameObject("StartPosition").transform;
		Player.StartPosition.position = new Vector3(0, 0, -3);
		Player.GamePlayPosition = new GameObject("GamePlayPosition").transform;
		Player.ExplosionPrefab = explosion.transform;
		Player.Curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		Player.GameCamera = new GameObject("GameCamera").AddComponent<Camera>();

		// Faces the player and drives toward it, down the road.
		GameObject enemy = new GameObject("Enemy") { tag = "Enemy" };
		enemy.transform.position = new Vector3(0, 0, 30);
		enemy.transform.rotation = Quaternion.Euler(0, 180, 0);
		Rigidbody enemyBody = enemy.AddComponent<Rigidbody>();
		enemyBody.mass = 20;
		enemyBody.drag = 1;
		enemyBody.useGravity = false;
		enemyBody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
		enemy.AddComponent<Collider>();
		Enemy = enemy.AddComponent<EnemyBehaviour>();
		Enemy.FinalSpeed = 10;
		Enemy.ShadowTexture = Build.Part("EnemyShadow", enemy, Vector3.zero);

		Truck = new GameObject("Truck").AddComponent<CamionFigurante>();
		Truck.speed = 6;
		Truck.startX = -30;
		Truck.limitX = 30;
		Truck.transform.position = new Vector3(-30, 0, 60);
	}

	/// <summary>The enemy collides with the player, as Unity's physics reports it: a contact whose normal points back, or to the side.</summary>
	public void Collide(bool back)
	{
		Vector3 normal = back ? new Vector3(0, 0, -1) : new Vector3(1, 0, 0);
		ContactPoint contact = new ContactPoint { point = Player.transform.position - normal, normal = normal };
		Player.SendMessage("OnCollisionEnter", new Collision { gameObject = Enemy.gameObject, contacts = new[] { contact } });
	}
}

/// <summary>The car-selection preview: four cars, each with a features panel and a buy or go panel, under one NGUI panel.</summary>
public class PreviewScene
{
	public readonly GameObject Panel;
	public readonly SelectCar Select;

	public PreviewScene()
	{
		Panel = new GameObject("NGUIPanel");
		Panel.AddComponent<UIPanel>();
		Panel.AddComponent<RefreshUI>().NGUIPanel = Panel;
		Build.Part("PreviousCar", Panel, new Vector3(-400, 0, 0)).AddComponent<UISprite>();
		Build.Part("NextCar", Panel, new Vector3(400, 0, 0)).AddComponent<UISprite>();

		GameObject camera = new GameObject("PreviewCamera");
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 1.5f, -6);
		Select = camera.AddComponent<SelectCar>();
		Select.NGUIPanel = Panel;
		for (int i = 0; i < 4; i++)
		{
			Select.ShowCar[i] = new GameObject("Car" + i);
			Select.ShowCar[i].transform.position = new Vector3(3 * i, 0, 0);
			UITexture features = Build.Part("Features" + i, Panel, new Vector3(-200, 100.4f, 0)).AddComponent<UITexture>();
			features.mainTexture = new Texture2D(256, 64 + 16 * i, TextureFormat.RGB24, false);
			Select.Features[i] = features.gameObject;
			Select.Go_Lock[i] = Build.Part(i < 2 ? "Go" + i : "Lock" + i, Panel, new Vector3(0, -200, 0));
			Select.Go_Lock[i].AddComponent<UISprite>();
			Select.Features[i].SetActive(i == 0);
			Select.Go_Lock[i].SetActive(i == 0);
		}
	}

	/// <summary>The car whose features panel is shown.</summary>
	public int ShownCar
	{
		get { return System.Array.FindIndex(Select.Features, panel => panel.activeSelf); }
	}

	/// <summary>A click on an arrow, delivered as NGUI does; gives the car whose panels are then shown.</summary>
	public int Click(string arrow)
	{
		UICamera.currentTouch.current = GameObject.Find(arrow);
		Select.SendMessage("OnClick");
		return ShownCar;
	}
}

/// <summary>The cross-promotion panel: a sprite that frames three icons.</summary>
public class PromoScene
{
	public readonly CrossPromotionController Promo;

	public PromoScene()
	{
		GameObject panel = new GameObject("CrossPromotion");
		Promo = panel.AddComponent<CrossPromotionController>();
		Promo.crossPromotion = panel.AddComponent<UISprite>();
		Promo.iconCrossPromotionTop = Build.Part("IconTop", panel, new Vector3(0, 120, 0)).AddComponent<UITexture>();
		Promo.iconCrossPromotionMid = Build.Part("IconMid", panel, Vector3.zero).AddComponent<UITexture>();
		Promo.iconCrossPromotionBot = Build.Part("IconBot", panel, new Vector3(0, -120, 0)).AddComponent<UITexture>();
	}
}
