using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameSceneTests : SceneTest
{
	private readonly GameScene scene;

	public GameSceneTests()
	{
		scene = new GameScene();
	}

	List<Transform> Buildings()
	{
		return scene.Pool.transform.Cast<Transform>().Where(b => b.GetComponent<BuildingMovement>().showing).ToList();
	}

	float RoadSpeed
	{
		get { return scene.Pool.BuildingsActualSpeed[SingletonPlayerPref.Instance.PlayerCar]; }
	}

	[Fact]
	public void Buildings_start_in_pairs_scroll_and_keep_the_road_filled()
	{
		Run(Frame);
		List<Transform> first = Buildings();
		// Buildings come in left and right pairs, 43.5 apart in z.
		Assert.Equal(new[] { 0, 0, 43.5f, 43.5f, 87, 87 }, first.Select(b => b.position.z));
		Assert.Equal(new[] { -9f, 9, -9, 9, -9, 9 }, first.Select(b => b.Cast<Transform>().First().position.x));
		Assert.All(first.Where((b, i) => i % 2 == 1), b => Assert.True(b.GetComponent<BuildingMovement>().IsRight));

		float[] start = first.Select(b => b.position.z).ToArray();
		Run(1);
		// At the default road speed of -12, one second moves each building 12 back.
		Assert.All(first, (b, i) => Assert.Equal(start[i] - 12, b.position.z, 2));

		Run(20);
		List<Transform> showing = Buildings();
		Assert.Equal(6, showing.Count);
		// After 20 s, buildings have been recycled, yet six always show, none behind -43.5.
		Assert.True(showing.Max(b => b.position.z) > 43.5f && showing.Min(b => b.position.z) >= -43.5f);
		Assert.All(showing, b => Assert.Equal(b.GetComponent<BuildingMovement>().IsRight, b.Cast<Transform>().First().position.x > 0));
	}

	[Fact]
	public void Road_speed_follows_touch_hits_speed_up_destruction_and_play_again()
	{
		Run(Frame);
		Post(new BoolNotification(NotificationType.OnTouchedScreen, true));
		Run(Frame);
		// Touch sets the road to -17; on release it eases back toward -12.
		Assert.Equal(-17, RoadSpeed);
		Post(new BoolNotification(NotificationType.OnTouchedScreen, false));
		Run(1);
		Assert.InRange(RoadSpeed, -16.5f, -12.1f);

		Post(new Notification(NotificationType.OnPlayerHitFromBack));
		Run(0.5f);
		// A back hit slows the road to about -6, recovering over the next seconds.
		Assert.InRange(RoadSpeed, -7, -5);
		Run(3);
		Assert.InRange(RoadSpeed, -12, -9);

		Post(new Notification(NotificationType.OnPlayerHitFromSide));
		Run(Frame);
		// A side hit holds the road at about -9.
		Assert.InRange(RoadSpeed, -9.1f, -9);

		Post(new FloatNotification(NotificationType.OnSpeedUp, 1));
		// A speed-up of 1 lowers each speed by 1: back -5 to -6, side -9 to -10, touch -17 to -18.
		Assert.Equal(new[] { -6f, -10, -18 }, new[] { scene.Pool.BackHitSpeed[0], scene.Pool.SideHitSpeed[0], scene.Pool.TouchScreenSpeed[0] });
		Run(60);
		// The normal speed likewise becomes -13.
		Assert.Equal(-13, RoadSpeed, 1);

		Post(new Notification(NotificationType.OnPlayerDestroyed));
		Run(3);
		// Destruction eases the road to 0; play again brings it back toward -13.
		Assert.InRange(RoadSpeed, -1, 0);
		Post(new Notification(NotificationType.OnPressedPlayAgain));
		Run(3);
		Assert.InRange(RoadSpeed, -13, -6);
	}

	[Fact]
	public void Player_drives_in_steers_within_the_road_and_starts_its_engines()
	{
		List<Notification> introDone = Listen(NotificationType.OnIntroDone);
		scene.Player.Init();
		Run(1);
		Assert.Empty(introDone);
		// The car drives in from behind z 0 and reaches it after about 2.1 s, sending OnIntroDone
		// once.
		Assert.InRange(scene.Player.transform.position.z, -2.9f, -0.1f);
		Run(1.1f);
		Assert.Single(introDone);
		Assert.Equal(Vector3.zero, scene.Player.transform.position);

		Input.acceleration = new Vector3(1, 0, 0);
		Run(2);
		// Full tilt stops exactly at the road's edge, 3.5 either way.
		Assert.Equal(3.5f, scene.Player.transform.position.x);
		Input.acceleration = new Vector3(-1, 0, 0);
		Run(3);
		Assert.Equal(-3.5f, scene.Player.transform.position.x);
		// Steering must not send OnIntroDone again.
		Assert.Single(introDone);

		Post(new BoolNotification(NotificationType.OnTouchedScreen, true));
		Assert.True(scene.Player.Engine.emit && scene.Player.SecondEngine.emit);
		Post(new BoolNotification(NotificationType.OnTouchedScreen, false));
		Assert.False(scene.Player.Engine.emit || scene.Player.SecondEngine.emit);
	}

	[Fact]
	public void Player_hits_cost_life_until_the_car_is_destroyed_and_play_again_restores_it()
	{
		List<Notification> damage = Listen(NotificationType.OnPlayerReceiveDamage);
		List<Notification> back = Listen(NotificationType.OnPlayerHitFromBack);
		List<Notification> side = Listen(NotificationType.OnPlayerHitFromSide);
		List<Notification> destroyed = Listen(NotificationType.OnPlayerDestroyed);
		scene.Player.Init();
		Run(2.1f);
		Animator[] wheels = scene.Player.GetComponentsInChildren<Animator>();

		// Life starts at 100; a back hit costs 25, a side hit 10.
		scene.Collide(true);
		Assert.Equal(75, scene.Player.PlayerLife);
		Assert.Equal((1, 1, 25), (damage.Count, back.Count, ((IntNotification)back[0]).varInt));
		Assert.All(wheels, w => Assert.True(w.GetBool("hitEnemy")));
		// The wheels keep hitEnemy for between 1.9 and 2.1 s.
		Run(1.9f);
		Assert.True(scene.Enemy.transform.position.x > 0);
		Assert.All(wheels, w => Assert.True(w.GetBool("hitEnemy")));
		Run(0.2f);
		Assert.All(wheels, w => Assert.False(w.GetBool("hitEnemy")));

		scene.Collide(false);
		Assert.Equal(65, scene.Player.PlayerLife);
		Assert.Equal((2, 1, 10), (damage.Count, side.Count, ((IntNotification)side[0]).varInt));

		// 65 goes to 40, then 15, still alive.
		scene.Collide(true);
		scene.Collide(true);
		Assert.Empty(destroyed);
		scene.Collide(true);
		// The third hit reaches -10 and destroys the car; the fourth costs nothing, and
		// OnPlayerDestroyed comes only once.
		scene.Collide(true);
		Assert.Equal(-10, scene.Player.PlayerLife);
		Assert.Single(destroyed);
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
		Assert.False(scene.Player.audio.isPlaying);
		Run(Frame);
		Assert.True(scene.Enemy.transform.position.y > 0);

		Post(new Notification(NotificationType.OnPressedPlayAgain));
		Assert.Equal(100, scene.Player.PlayerLife);
		Assert.Equal(Vector3.zero, scene.Player.transform.position);
		Assert.True(scene.Player.audio.isPlaying);
		// After play again the car cannot be hit and its renderers are off until between 5.9 and
		// 6.3 s.
		Run(0.1f);
		Assert.False(scene.Player.collider.enabled);
		Assert.All(scene.Player.GetComponentsInChildren<Renderer>(), r => Assert.False(r.enabled));
		Run(5.8f);
		Assert.False(scene.Player.collider.enabled);
		Run(0.4f);
		Assert.True(scene.Player.collider.enabled);
		Assert.All(scene.Player.GetComponentsInChildren<Renderer>(), r => Assert.True(r.enabled));
	}

	[Fact]
	public void Enemy_drives_at_its_speed_is_pushed_back_before_the_player_and_leaves_past_the_road()
	{
		scene.Player.Init();
		Run(5);
		Assert.True(scene.Enemy.gameObject.activeSelf);
		Assert.InRange(scene.Enemy.transform.position.z, 1, 5);
		Assert.InRange(scene.Enemy.rigidbody.velocity.z, -10, -9.5f);

		Input.acceleration = new Vector3(1, 0, 0);
		Run(2);
		Assert.False(scene.Enemy.gameObject.activeSelf);
		Post(new FloatNotification(NotificationType.OnSpeedUp, 2));
		Assert.Equal(5, scene.Enemy.SpeedIncrement);
	}

	[Fact]
	public void Enemy_speed_follows_touch_speed_up_back_hits_and_the_player_s_destruction()
	{
		// Put far ahead, at z 500, so the enemy does not reach the player during the test.
		scene.Enemy.transform.position = new Vector3(10, 0, 500);
		Run(Frame);
		Post(new BoolNotification(NotificationType.OnTouchedScreen, true));
		Run(0.5f);
		// Touch raises the enemy's speed toward 25 over about 1.5 s; release drops it to 10 in one
		// frame.
		Assert.InRange(scene.Enemy.FinalSpeed, 17, 18);
		Run(1);
		Assert.InRange(scene.Enemy.FinalSpeed, 24.5f, 25);
		Post(new BoolNotification(NotificationType.OnTouchedScreen, false));
		Run(Frame);
		Assert.Equal(10, scene.Enemy.FinalSpeed);

		Post(new FloatNotification(NotificationType.OnSpeedUp, 2));
		Run(1.1f);
		// A speed-up of 2 brings it to 12 over about 1 s.
		Assert.InRange(scene.Enemy.FinalSpeed, 11.9f, 12);

		Post(new Notification(NotificationType.OnPlayerHitFromBack));
		Run(0.8f);
		Assert.InRange(scene.Enemy.FinalSpeed, 7, 7.5f);
		Run(2);
		Assert.InRange(scene.Enemy.FinalSpeed, 11.9f, 12);

		Post(new Notification(NotificationType.OnPlayerDestroyed));
		Run(5);
		// Destruction brings both speed and velocity to about 0.
		Assert.InRange(scene.Enemy.FinalSpeed, 0, 0.1f);
		Assert.InRange(scene.Enemy.rigidbody.velocity.z, -0.1f, 0);
	}

	[Fact]
	public void Truck_returns_to_its_start_past_the_limit_in_either_direction()
	{
		Run(10.1f);
		Assert.InRange(scene.Truck.transform.position.x, -30, -29);

		CamionFigurante reverse = new GameObject("ReverseTruck").AddComponent<CamionFigurante>();
		reverse.speed = -6;
		reverse.startX = 30;
		reverse.limitX = -30;
		reverse.transform.position = new Vector3(30, 0, 60);
		Run(10.1f);
		// Going from 30 to the limit of -30 at 6 per second takes 10 s, so just after that the
		// truck is back near 30.
		Assert.InRange(reverse.transform.position.x, 29, 30);
	}

	[Fact]
	public void Explosion_is_gone_after_one_particle_cycle()
	{
		Object.Instantiate(scene.Player.ExplosionPrefab, Vector3.zero, Quaternion.identity);
		// The explosion lasts between 1.4 and 1.6 s.
		Run(1.4f);
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
		Run(0.2f);
		Assert.Null(GameObject.Find("Explosion(Clone)"));
	}
}
