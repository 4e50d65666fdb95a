using System;
using UnityEngine;

/// <summary>
/// Does the host's part that Unity does for the game: builds one battle scene out of the game's
/// classes, as a level scene holds them, then holds the keys read from standard input, one line a
/// key and a frame count ("UpArrow 30", "Space 1"), and prints the engine log and a status line.
/// </summary>
public static class Program
{
	static Transform tank, turret;
	static HealthController enemy;

	public static void Main()
	{
		BuildBattle();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			KeyCode key;
			int frames;
			if (words.Length != 2 || !Enum.TryParse(words[0], out key) || !Enum.IsDefined(typeof(KeyCode), key)
				|| !int.TryParse(words[1], out frames) || frames < 0)
			{
				Console.WriteLine("cannot read '" + line + "': want a key name and a frame count, e.g. UpArrow 30");
				continue;
			}
			Host.Press(key);
			Host.Frames(frames);
			Host.Release(key);
			foreach (string entry in Host.Log)
				Console.WriteLine("log: " + entry);
			Host.Log.Clear();
			Console.WriteLine("tank at " + tank.position + ", turret yaw " + turret.eulerAngles.y.ToString("0.0")
				+ ", enemy health " + (enemy ? enemy.health.ToString() : "destroyed"));
		}
	}

	static void BuildBattle()
	{
		GameObject camera = new GameObject("MainCamera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraEffects>();
		camera.transform.position = new Vector3(0, 5, -10);

		GameObject sound = new GameObject("SoundManager");
		Tank3DSoundManager soundManager = sound.AddComponent<Tank3DSoundManager>();
		soundManager.TurretFire = soundManager.TankFire = soundManager.HitExplosion = soundManager.Garage
			= soundManager.TankMove = soundManager.Purchase = soundManager.GunFire = sound.AddComponent<AudioSource>();

		GameObject smoke = Host.Prefab(new GameObject("Smoke"));
		GameObject rocket = new GameObject("Rocket");
		rocket.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
		ConstantForce push = rocket.AddComponent<ConstantForce>();
		// A tank's rocket flies straight: it does not turn toward anyone.
		rocket.AddComponent<HelicpoterRocketScript>().lerpFactor = 0;
		rocket.GetComponent<HelicpoterRocketScript>().explosionParticle = smoke;
		Host.Prefab(rocket);

		GameObject player = new GameObject("PlayerTank");
		player.tag = "PlayerTank";
		player.AddComponent<BoxCollider>().size = new Vector3(3, 2, 4);
		TankController controller = player.AddComponent<TankController>();
		controller.TankTurret = new GameObject("Turret");
		controller.TankTurret.transform.parent = player.transform;
		GameObject launcher = new GameObject("Launcher");
		launcher.transform.parent = controller.TankTurret.transform;
		launcher.transform.localPosition = new Vector3(0, 1, 3);
		HelicopterRocketController rockets = launcher.AddComponent<HelicopterRocketController>();
		rockets.smoke = smoke;
		rockets.rocketConstant = push;
		rockets.damage = 40;
		player.AddComponent<KeyBoardController>().Tank = controller;
		HealthController playerHealth = Wire(player.AddComponent<HealthController>(), smoke);
		playerHealth.iamhit = player.AddComponent<AudioSource>();
		playerHealth.toBlackenOnDeath = new Renderer[0];
		tank = player.transform;
		turret = controller.TankTurret.transform;

		GameObject enemyTank = new GameObject("EnemyTank");
		enemyTank.tag = "EnemyTank";
		enemyTank.transform.position = new Vector3(0, 0, 20);
		enemyTank.AddComponent<BoxCollider>().size = new Vector3(3, 2, 4);
		new GameObject("AIController").AddComponent<AIController>().transform.parent = enemyTank.transform;
		enemy = Wire(enemyTank.AddComponent<HealthController>(), smoke);
		enemy.toBlackenOnDeath = new Renderer[] { enemyTank.AddComponent<Renderer>() };
	}

	/// <summary>
	/// Gives a unit its health bar and its hit and explosion effects.
	/// </summary>
	static HealthController Wire(HealthController health, GameObject effect)
	{
		health.HealthBarSlider = new GameObject(health.name + "HealthBar");
		health.HealthBarSlider.AddComponent<UISlider>();
		health.hitParticleSystem = health.explosionParticle = effect;
		return health;
	}
}
