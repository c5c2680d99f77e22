/*
 * Runs the enemy waves, the slow-motion end-of-level banner and the switch to the results screen.
 * Once anything has been spawned, Update recounts live entries in Enemies each frame and calls
 * Spawn when none remain. Spawn keeps creating enemies until the running total reaches WaveSize
 * times the wave number. Dying enemies call LastEnemyCheck, which counts kills in the final wave
 * and starts the slow motion and the four-word banner. ClearCheck turns a cleared level with no
 * souls left into EndGame, which Update finishes once the banner is done and the player is on the
 * ground.
 */
using UnityEngine;

public class EnemySpawnerScript : MonoBehaviour {
	//References
	public GameObject HitCounter;
	public GameObject PlayerHUD;
	public GameObject EnemyHUD;
	public GameObject Scythe;
	public GameObject Enemy;
	private GameObject NewEnemy;
	public GameObject[] Enemies;
	public Transform[] SpawnPoints;
	public CameraScript MainCamera;
	public ResultsScript Results;
	public PlayerScript Player;
	public GoScript Go;
	//Values
	public float SlowMotionTimer = 0;
	public int EnemiesKilled = 0;
	public int EnemiesAlive = 0;
	public int Spawned = 0;
	public int WaveSize;
	public int Waves;
	public int Wave = 1;
	public int ID = 0;
	//State
	public bool SlowMotion;
	public bool Cleared; 
	public bool EndGame;
	public GameObject LastSoul;
	//HUD
	public UISprite Lightness;
	//Evil punished
	public float EvilTimer;
	public int EvilSpeed;
	public UIPanel EvilPunishedPanel;
	public UILabel EVIL;
	public UILabel HAS;
	public UILabel BEEN;
	public UILabel PUNISHED;
	
	/// <summary>
	/// The four banner labels start invisible at double scale. Update later fades each one in and
	/// shrinks it to scale 1.
	/// </summary>
	public virtual void Start ()
	{
		HitCounter = GameObject.Find("HitCounter");
		PlayerHUD = GameObject.Find("PlayerHUD");
		EnemyHUD = GameObject.Find("EnemyHUD");
		Scythe = GameObject.Find("Scythe");
		Lightness = (UISprite)GameObject.Find("Lightness").GetComponent(typeof(UISprite));
		MainCamera = (CameraScript)GameObject.Find("Main Camera").GetComponent(typeof(CameraScript));
		Results = (ResultsScript)GameObject.Find("Results").GetComponent(typeof(ResultsScript));
		Player = (PlayerScript)GameObject.Find("Player").GetComponent(typeof(PlayerScript));
		Go = (GoScript)GameObject.Find("GoPanel").GetComponent(typeof(GoScript));
		EvilPunishedPanel = (UIPanel)GameObject.Find("EvilPunishedPanel").GetComponent(typeof(UIPanel));
		EVIL = (UILabel)GameObject.Find("EVIL").GetComponent(typeof(UILabel));
		HAS = (UILabel)GameObject.Find("HAS").GetComponent(typeof(UILabel));
		BEEN = (UILabel)GameObject.Find("BEEN").GetComponent(typeof(UILabel));
		PUNISHED = (UILabel)GameObject.Find("PUNISHED").GetComponent(typeof(UILabel));
		
		EVIL.color = new Color(1,1,1,0);
		HAS.color = new Color(1,1,1,0);
		BEEN.color = new Color(1,1,1,0);
		PUNISHED.color = new Color(1,1,1,0);
		EVIL.transform.localScale = new Vector3(2,2,1);
		HAS.transform.localScale = new Vector3(2,2,1);
		BEEN.transform.localScale = new Vector3(2,2,1);
		PUNISHED.transform.localScale = new Vector3(2,2,1);
	}
	
	public virtual void Update ()
	{
		// Update never starts the first wave itself, because Spawned must already be above zero.
		if (!Cleared && Spawned > 0)		
		{
			// ID serves as both the loop index here and the write index in Spawn, and it is reset
			// to 0 after each use. Destroyed enemies compare equal to null, so the count falls as
			// enemies die.
			for(;ID < Enemies.Length; ID++ ) //Recount enemies
				if (Enemies[ID] != null)
					EnemiesAlive++;
			ID = 0;
			if(EnemiesAlive == 0) { Spawn(); } //Spawn if none alive
			EnemiesAlive = 0;
		}
		
		// The white Lightness flash loses 10 alpha per scaled second.
		if (SlowMotion)
		{
			SlowMotionTimer += Time.deltaTime;
			Lightness.color = new Color(Lightness.color.r, Lightness.color.g, Lightness.color.b, Lightness.color.a - Time.deltaTime * 10);
			
			// After 0.1 scaled seconds (about one real second at timeScale 0.1), timeScale climbs
			// back by deltaTime each frame, capped at 1.
			if (SlowMotionTimer > 0.1f)
			{
				if (Time.timeScale < 1)
				{
					Time.timeScale += Time.deltaTime;
					if (Time.timeScale > 1)
						Time.timeScale = 1;
				}
				// Each unit of EvilTimer reveals one word: EVIL below 1, HAS below 2, BEEN below
				// 3, and PUNISHED until 6. From 6 to 7 the panel fades. Each word gains alpha
				// while losing green and blue, shifting from white toward red, as its scale eases
				// from 2 to 1.
				EvilTimer += Time.deltaTime * EvilSpeed;
				if (EvilTimer < 1)
				{
					EVIL.transform.localScale = Vector3.Lerp(EVIL.transform.localScale, new Vector3(1,1,1), Time.deltaTime * 5 * EvilSpeed);
					EVIL.color = new Color(EVIL.color.r, EVIL.color.g, EVIL.color.b, EVIL.color.a + Time.deltaTime * EvilSpeed);
					EVIL.color = new Color(EVIL.color.r, EVIL.color.g - Time.deltaTime * EvilSpeed, EVIL.color.b, EVIL.color.a);
					EVIL.color = new Color(EVIL.color.r, EVIL.color.g, EVIL.color.b - Time.deltaTime * EvilSpeed, EVIL.color.a);
				}
				else if (EvilTimer < 2)
				{
					HAS.transform.localScale = Vector3.Lerp(HAS.transform.localScale, new Vector3(1,1,1), Time.deltaTime * 5 * EvilSpeed);
					HAS.color = new Color(HAS.color.r, HAS.color.g, HAS.color.b, HAS.color.a + Time.deltaTime * EvilSpeed);
					HAS.color = new Color(HAS.color.r, HAS.color.g - Time.deltaTime * EvilSpeed, HAS.color.b, HAS.color.a);
					HAS.color = new Color(HAS.color.r, HAS.color.g, HAS.color.b - Time.deltaTime * EvilSpeed, HAS.color.a);
				}
				else if (EvilTimer < 3)
				{
					BEEN.transform.localScale = Vector3.Lerp(BEEN.transform.localScale, new Vector3(1,1,1), Time.deltaTime * 5 * EvilSpeed);
					BEEN.color = new Color(BEEN.color.r, BEEN.color.g, BEEN.color.b, BEEN.color.a + Time.deltaTime * EvilSpeed);
					BEEN.color = new Color(BEEN.color.r, BEEN.color.g - Time.deltaTime * EvilSpeed, BEEN.color.b, BEEN.color.a);
					BEEN.color = new Color(BEEN.color.r, BEEN.color.g, BEEN.color.b - Time.deltaTime * EvilSpeed, BEEN.color.a);
				}
				else if (EvilTimer < 6)
				{
					PUNISHED.transform.localScale = Vector3.Lerp(PUNISHED.transform.localScale, new Vector3(1,1,1), Time.deltaTime * 5 * EvilSpeed);
					PUNISHED.color = new Color(PUNISHED.color.r, PUNISHED.color.g, PUNISHED.color.b, PUNISHED.color.a + Time.deltaTime * EvilSpeed);
					PUNISHED.color = new Color(PUNISHED.color.r, PUNISHED.color.g - Time.deltaTime * EvilSpeed, PUNISHED.color.b, PUNISHED.color.a);
					PUNISHED.color = new Color(PUNISHED.color.r, PUNISHED.color.g, PUNISHED.color.b - Time.deltaTime * EvilSpeed, PUNISHED.color.a);
				}
				else if (EvilTimer < 7)
					EvilPunishedPanel.alpha -= Time.deltaTime * 2 * EvilSpeed;
			}
		}
		// This block runs at most once, because it disables both the Player and this object. It
		// waits until the banner has passed 7 and the player is on the ground.
		if (EndGame && this.Player.enabled)
		{
			if (this.Player.transform.position.y == 0)
			{
				if (EvilTimer > 7)
				{
					MainCamera.Clear = true;
					this.Player.transform.eulerAngles = new Vector3(0, 135, 0);
					this.Player.Character.animation.CrossFade("intro3");
					this.Player.enabled = false;
					Vector3 ScytheAngles = this.Scythe.transform.localEulerAngles;
					ScytheAngles.y = 45;
					this.Scythe.transform.localEulerAngles = ScytheAngles;
					HitCounter.active = false;
					PlayerHUD.active = false;
					EnemyHUD.active = false;
					Results.Panel.alpha = 1f;
					Results.Clear = true;
					this.Player.GetTime();
					Results.UpdateText();
					this.gameObject.active = false;
				}
			}
		}
		
	}
	
	public virtual void Spawn()
	{
		// Each call to Spawn sets the enemy HUD to a local y of 1.
		Vector3 EnemyHUDPosition = EnemyHUD.transform.localPosition;
		EnemyHUDPosition.y = 1;
		EnemyHUD.transform.localPosition = EnemyHUDPosition;
		// Wave counts from 1 up to Waves. Once Wave passes Waves, Spawn marks the level cleared
		// instead of spawning. Waves 2 and 3 widen the player's right limit and blink the Go
		// panel.
		if (this.Wave < this.Waves + 1)
		{
			if (this.Wave == 2)
			{
				Player.RightLimit = 70;
				this.Go.Blink = true;
			}
			else if (this.Wave == 3)
			{
				Player.RightLimit = 105;
				this.Go.Blink = true;
			}
			// Spawned is a running total, so with a WaveSize of 3, wave 1 uses spawn points 0 to 2
			// and wave 2 uses 3 to 5. SpawnPoints needs WaveSize times Waves entries. Enemies is
			// refilled from slot 0 each wave, so it needs WaveSize slots.
			while(this.Spawned < this.WaveSize * this.Wave)
			{
				NewEnemy = (GameObject)Instantiate(this.Enemy,
				 this.SpawnPoints[this.Spawned].position, Quaternion.identity);
				this.Enemies[this.ID] = this.NewEnemy; //Add to enemy list
				this.Spawned++;
				this.ID++;
			}
			this.ID = 0; //Set to 0 to start the update again
			this.Wave++;
		}
		else
			this.Cleared = true;
	}
	
	public virtual void ClearCheck ()
	{
		// EndGame is set only once the level is cleared and no object named Soul(Clone) is left in
		// the scene.
		if (Cleared)
		{
			GameObject Soul = GameObject.Find("Soul(Clone)");
			if (Soul == null)			
				EndGame = true;
		}
	}
	
	public virtual void LastEnemyCheck()
	{
		// Kills are counted only after the last wave has spawned. With Waves of 3, that means Wave
		// 4. The WaveSize-th such kill starts the slow motion.
		if (Wave == Waves + 1)
		{
			EnemiesKilled++;
			if(EnemiesKilled == WaveSize)
			{
				EvilPunishedPanel.alpha = 1;
				Color LightnessColor = Lightness.color;
				LightnessColor.a = 1;
				Lightness.color = LightnessColor;
				Time.timeScale = 0.1f;
				SlowMotion = true;
			}
		}
	}
	
	public virtual void Main ()
	{
	}
}
