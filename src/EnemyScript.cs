/*
 * Drives one melee enemy through a looping attack routine, hit reactions, airborne juggles and
 * death, and reports each hit to the shared HUD objects. Start finds the player, special meter,
 * spawner, health bar and hit counter by scene object name, so those objects must exist first.
 * Update holds the enemy on the ground plane unless launched, advances one boolean phase at a time
 * on its own timer, and clamps position to the player's stage limits. OnTriggerEnter, fired by
 * player hitboxes, removes health and sets the reaction flags and timers that Update then reads.
 */
using UnityEngine;

public class EnemyScript : MonoBehaviour {
	//References
	public PlayerScript Player;
	public EnemySpawnerScript EnemySpawner;
	public SpecialMeterScript SpecialMeter;
	public HitCounterScript HitCounter;
	public HealthBarScript HealthBar;
	private HitboxScript NewHitboxScript;
	//Objects
	public GameObject GroundImpact;
	public GameObject Character;
	public GameObject Hitbox;
	public GameObject Soul;
	private GameObject NewBloodEffect;
	public GameObject BloodEffect; 
	public GameObject DeathEffect;
	//Locations
	public Transform DeathTransform;
	public Transform ChaseTarget;
	//Values
	public float KnockbackSpeed;
	public float Distance;
	public int StrafeDirection;
	public int Reaction;
	//States
	public bool Telegraph;
	public bool WaitAgain;
	public bool Approach;
	public bool Attacked;
	public bool Withdraw;
	public bool Attack;
	public bool Strafe;
	public bool Aggro;
	public bool Wait;
	//Timers
	public float WaitAgainTimer;
	public float HitReactTimer;
	public float WithdrawTimer;
	public float AttackTimer;
	public float StrafeTimer;
	public float TeleTimer;	
	public float WaitTimer;
	//Launch
	public bool Launched;
	public float LaunchForce; 
	public float FallForce;
	//Ground
	public bool GroundBouncing;
	public float GroundTimer;
	//Health
	public bool Dying;
	public float DeathTimer; 
	public float MaxHealth; 
	public float Health;
	public int SoulsSpawned;
	public int Souls;
	public bool AlreadyChecked;
	
	/// <summary>
	/// Health starts at MaxHealth, so MaxHealth must already be set on the object before Start
	/// runs.
	/// </summary>
	public virtual void Start ()
	{
		Player = (PlayerScript)GameObject.Find("Player").GetComponent(typeof(PlayerScript));
		SpecialMeter = (SpecialMeterScript)GameObject.Find("SpecialMeterGroup").GetComponent(typeof(SpecialMeterScript));
		EnemySpawner = (EnemySpawnerScript)GameObject.Find("EnemySpawner").GetComponent(typeof(EnemySpawnerScript));
		HealthBar = (HealthBarScript)GameObject.Find("EnemyHealthBar").GetComponent(typeof(HealthBarScript));
		HitCounter = (HitCounterScript)GameObject.Find("HitCounter").GetComponent(typeof(HitCounterScript));
		this.Health = MaxHealth;
	}
	
	public virtual void Update ()
	{
		if (!Dying)
		{
			if (!this.Launched)
			{
				// While not launched, y is forced to 0 every frame, so Translate calls along a
				// tilted facing cannot lift or sink the enemy.
				Vector3 GroundPosition = transform.position;
				GroundPosition.y = 0;
				transform.position = GroundPosition;
				// HitReactTimer of exactly 0 means no hit reaction is running. Any positive value
				// from OnTriggerEnter suspends the AI until it counts below zero and is reset to
				// 0.
				if (this.HitReactTimer == 0)
				{
					// The target uses the player's x and z with y at 0, so the enemy turns only
					// around the vertical axis.
					Quaternion PlayerRotation = Quaternion.LookRotation(new Vector3(Player.transform.position.x, 0, Player.transform.position.z) - transform.position);
					// The blend factor is capped at 1. At 60 fps it is about 0.167 of the
					// remaining angle per frame, and at 0.1 s frames or longer the enemy snaps to
					// face the player.
					float PlayerRotationSpeed = Mathf.Min(10 * Time.deltaTime, 1);
					this.transform.rotation = Quaternion.Lerp(this.transform.rotation, PlayerRotation, PlayerRotationSpeed);
					this.Distance = Vector3.Distance(this.Player.transform.position, this.transform.position);
					// The phases run in a cycle: Approach, Telegraph, Attack, Withdraw, Wait,
					// Strafe, WaitAgain, then Approach again. The blocks are checked in order, so
					// a phase that ends lets the next one begin in the same frame.
					if (this.Aggro)
					{
						if (this.Approach)
						{
							// Beyond 5 units the enemy runs at 3.5 units/s. Inside 5 units it
							// walks at 1.5. Inside 2 units it also switches to Telegraph, so at a
							// distance of 1.8 the walk step and the switch both happen in one
							// frame.
							if (this.Distance > 5)
							{
								this.Character.animation.CrossFade("runSword");
								this.transform.Translate(Vector3.forward * Time.deltaTime * 3.5f);
							}
							if (this.Distance < 5)
							{
								// Speed is restored to 1 here because Withdraw plays the same clip
								// at -1.
								this.Character.animation["walkSword"].speed = 1f;
								this.Character.animation.CrossFade("walkSword");
								this.transform.Translate(Vector3.forward * Time.deltaTime * 1.5f);
							}
							if (this.Distance < 2)
							{
								this.Approach = false;
								this.Telegraph = true;
							}
						}
						if (this.Telegraph)
						{
							this.Character.animation.CrossFade("shieldBlock");
							// The shield pose lasts just over one second before the strike.
							TeleTimer += Time.deltaTime;
							if (TeleTimer > 1)
							{
								TeleTimer = 0;
								this.Telegraph = false;
								this.Attack = true;
							}
						}
						if (this.Attack)
						{
							this.Character.animation.CrossFade("swordStrike2");
							AttackTimer += Time.deltaTime;
							// The hitbox appears once, 0.5 s into the strike, 1 unit up and 1.5
							// units ahead. Attacked stops a new one being spawned every frame
							// until the 1 s mark ends the attack.
							if (this.AttackTimer > 0.5f)
							{
								if (!this.Attacked)
								{
									Instantiate(this.Hitbox, transform.position + Vector3.up * 1 + transform.forward * 1.5f, transform.rotation);
									this.Attacked = true;
								}
							}
							if (AttackTimer > 1)
							{
								AttackTimer = 0;
								Attacked = false;
								Attack = false;
								Withdraw = true;
							}					
						}
						if (Withdraw)
						{
							// The negative clip speed makes the walk play backwards while the
							// enemy backs off at 1.5 units/s for one second.
							this.Character.animation["walkSword"].speed = -1f;
							Character.animation.CrossFade("walkSword");
							this.transform.Translate(Vector3.back * Time.deltaTime * 1.5f);
							WithdrawTimer += Time.deltaTime;
							if (WithdrawTimer > 1)
							{
								WithdrawTimer = 0;
								Withdraw = false;
								Wait = true;
							}
						}
						if (Wait)
						{
							Character.animation.CrossFade("swordStance");
							WaitTimer += Time.deltaTime;
							if (WaitTimer > 1)
							{
								WaitTimer = 0;
								Wait = false;
								Strafe = true;
							}
						}
						if (Strafe)
						{
							// A StrafeDirection of 1 moves right and any other value moves left.
							// After each strafe it flips between 1 and 2, so successive cycles
							// alternate sides.
							if (this.StrafeDirection == 1)
							{
								Character.animation.CrossFade("strafeRSword");
								this.transform.Translate(Vector3.right * Time.deltaTime * 2.5f);
							}
							else
							{
								Character.animation.CrossFade("strafeLSword");
								this.transform.Translate(Vector3.left * Time.deltaTime * 2.5f);
							}
							StrafeTimer += Time.deltaTime;
							if (StrafeTimer > 1)
							{
								if (this.StrafeDirection == 1)
									this.StrafeDirection = 2;
								else 
									this.StrafeDirection = 1;
								StrafeTimer = 0;
								Strafe = false;
								WaitAgain = true;
							}
						}
						if (WaitAgain)
						{
							Character.animation.CrossFade("swordStance");
							WaitAgainTimer += Time.deltaTime;
							if (WaitAgainTimer > 1)
							{
								WaitAgainTimer = 0;
								WaitAgain = false;
								Approach = true;
							}
						}
					}
					else
					{
						// Aggro latches once the player comes within 7.5 units, and nothing in
						// this class clears it.
						if (this.Distance < 7.5f)
							this.Aggro = true;
					}
				}
				else
				{
					// Knockback slows by 1 unit/s each second and applies only while the hit
					// reaction runs. A flinch sets 4 with a 0.2 s reaction, so the enemy slides
					// back about 0.78 units.
					if (KnockbackSpeed > 0)
					{
						KnockbackSpeed -= Time.deltaTime;
						if (KnockbackSpeed < 0)
							KnockbackSpeed = 0;
					}
					this.transform.Translate(Vector3.back * KnockbackSpeed * Time.deltaTime);
					HitReactTimer -= Time.deltaTime;
					// When the reaction expires, every phase timer and flag is cleared and the
					// cycle restarts at WaitAgain. An interrupted attack therefore leaves no
					// half-set state, and the enemy pauses about one second before approaching
					// again.
					if (this.HitReactTimer < 0)
					{
						Character.animation.CrossFadeQueued("swordStance");
						this.WaitAgainTimer = 0;
						this.HitReactTimer = 0;
						this.WithdrawTimer = 0;
						this.AttackTimer = 0;
						this.StrafeTimer = 0;
						this.TeleTimer = 0;
						this.WaitTimer = 0;
						
						this.Telegraph = false;
						this.Attacked = false;
						this.Withdraw = false;
						this.Approach = false;
						this.Attack = false;
						this.Strafe = false;
						this.Wait = false;
						this.WaitAgain = true;
					}
				}
			}
			else
			{
				// In the air, LaunchForce acts as vertical speed and FallForce is the gravity that
				// reduces it. With a FallForce of 20, a launch of 10 peaks after 0.5 s at about
				// 2.5 units.
				if (!this.GroundBouncing)
				{
					this.transform.position = new Vector3(this.transform.position.x, 
						this.transform.position.y + this.LaunchForce * Time.deltaTime, 
						this.transform.position.z);
					this.LaunchForce -= Time.deltaTime * this.FallForce;
					if (this.KnockbackSpeed > 0)
					{
						this.KnockbackSpeed -= Time.deltaTime;
						if (this.KnockbackSpeed < 0)
							this.KnockbackSpeed = 0;
					}
					this.transform.Translate(Vector3.back * this.KnockbackSpeed * Time.deltaTime);
					this.HitReactTimer -= Time.deltaTime;
					// knockUp starts only after the 0.2 s reaction set by the launch has run out.
					if (this.HitReactTimer < 0)
						this.Character.animation.CrossFade("knockUp");
					// On landing, the enemy is snapped to y 0, an impact effect is spawned 0.1
					// units up, and the ground bounce begins.
					if (this.transform.position.y < 0)
					{
						Vector3 GroundPosition = transform.position;
						GroundPosition.y = 0;
						transform.position = GroundPosition;
						Instantiate(this.GroundImpact, this.transform.position + Vector3.up * 0.1f, Quaternion.identity);
						this.Character.animation.Play("groundBounce");
						this.Character.animation.Stop("knockUp");
						this.GroundBouncing = true;
					}
				}
				else
				{
					// The ground bounce lasts 1.5 s. From the 1 s mark the enemy either gets up
					// or, with no health left, starts dying here. This is how a kill made in the
					// air reaches Dying.
					this.GroundTimer += Time.deltaTime;
					if (this.GroundTimer > 1.5f)
					{
						this.GroundBouncing = false;
						this.GroundTimer = 0;
						this.Launched = false;
					}
					else if (this.GroundTimer > 1)
					{
						if (this.Health > 0)
							this.Character.animation.CrossFade("getUp");
						else
							this.Dying = true;
					}
				}
			}
			
			// Velocity is zeroed every frame, so movement comes only from transform changes and
			// physics cannot push the enemy.
			this.rigidbody.velocity = new Vector3(0, 0, 0);
			// The enemy is clamped to the same x and z stage limits the player uses.
			if (this.transform.position.x > this.Player.RightLimit)
			{
				Vector3 LimitedPosition = this.transform.position;
				LimitedPosition.x = this.Player.RightLimit;
				this.transform.position = LimitedPosition;
			}
			else if (this.transform.position.x < this.Player.LeftLimit)
			{
				Vector3 LimitedPosition = this.transform.position;
				LimitedPosition.x = this.Player.LeftLimit;
				this.transform.position = LimitedPosition;
			}
			if (this.transform.position.z > this.Player.BackgroundLimit)
			{
				Vector3 LimitedPosition = this.transform.position;
				LimitedPosition.z = this.Player.BackgroundLimit;
				this.transform.position = LimitedPosition;
			}
			else if (this.transform.position.z < this.Player.ForegroundLimit)
			{
				Vector3 LimitedPosition = this.transform.position;
				LimitedPosition.z = this.Player.ForegroundLimit;
				this.transform.position = LimitedPosition;
			}
		}
		else
		{
			// An enemy that dies after a ground bounce keeps GroundBouncing true, so it keeps the
			// bounce pose instead of die2.
			if (!this.GroundBouncing)
				Character.animation.Play("die2");
			DeathTimer += Time.deltaTime;
			if (DeathTimer > 1)
			{
				// SoulsSpawned counts upward to Souls, so only the souls not yet released are
				// created, right before the object is destroyed.
				while(SoulsSpawned < Souls)
				{
					Instantiate(Soul, DeathTransform.position, Quaternion.identity);
					SoulsSpawned++;
				}
				Instantiate(DeathEffect, DeathTransform.position, Quaternion.identity);
				Player.EXP = Player.EXP + 15;
				Destroy(this.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Only colliders tagged PlayerHitbox count, and not while the enemy is bouncing or dying.
	/// Every hit costs 10 health.
	/// </summary>
	public virtual void OnTriggerEnter (Collider other)
	{
		if (!this.GroundBouncing && !this.Dying && other.tag == "PlayerHitbox")
		{
			Health -= 10;
			// An airborne hit resets the upward speed to 5, keeping the juggle going. Unless the
			// player is dashing, the player also gets a jump speed of 5 to stay aloft alongside.
			if (this.transform.position.y > 0)
			{
				if (!this.Player.Dashing)
					this.Player.JumpSpeed = 5;
				this.LaunchForce = 5;
			}
			
			NewHitboxScript = (HitboxScript)other.GetComponent(typeof(HitboxScript));
			// Every PlayerHitbox collider needs a HitboxScript. Launcher chooses a launch and
			// Knocker a knockback; a hit that is neither is a flinch.
			if (!this.NewHitboxScript.Launcher && !this.NewHitboxScript.Knocker)
			{
				// Reaction toggles between 0 and 1 and mirrors the model on x, so consecutive
				// flinches alternate sides. die2 is then restarted from its first frame as the
				// flinch pose.
				if (this.Reaction == 0)
				{
					Vector3 ModelScale = this.Character.transform.localScale;
					ModelScale.x = -1;
					this.Character.transform.localScale = ModelScale;
					this.Reaction = 1;
				}
				else
				{
					Vector3 ModelScale = this.Character.transform.localScale;
					ModelScale.x = 1;
					this.Character.transform.localScale = ModelScale;
					this.Reaction = 0;
				}
				Character.animation.Stop("die2");
				Character.animation["die2"].time = 0;
				Character.animation.Play("die2");
					
				// Blood appears 1 unit toward -z and 1 to 1.5 units up, and is parented to the
				// enemy so it follows the knockback.
				NewBloodEffect = (GameObject)Instantiate(this.BloodEffect, new Vector3(this.transform.position.x,
				this.transform.position.y,
				this.transform.position.z - 1) + Vector3.up * (1 + Random.value * 0.5f), Quaternion.identity);
				NewBloodEffect.transform.parent = this.transform;
					
				// A flinch on the ground slides at 4 and one in the air at 5.
				if (this.transform.position.y == 0)
					this.KnockbackSpeed = 4;
				else
					this.KnockbackSpeed = 5;
					
				this.HitReactTimer = 0.2f;
			}
			else if(this.NewHitboxScript.Launcher)
			{
				// The player chases this enemy if it is airborne or still alive, so a grounded
				// enemy with no health is not set as the target.
				if (this.transform.position.y > 0)
					this.Player.ChaseTarget = this;
				else if (this.Health > 0)
					this.Player.ChaseTarget = this;
				this.Character.animation.CrossFade("knockUp");
				this.Launched = true;
				this.LaunchForce = 10;
				this.KnockbackSpeed = 4;
				this.HitReactTimer = 0.2f;
			}
			else
			{
				// A knocker hit sets speed 10 with a 1 s reaction. After decaying to 9 over that
				// second, the enemy slides about 9.5 units.
				this.Character.animation.Stop();
				this.Character.animation.Play("knockBack");
				this.KnockbackSpeed = 10;
				this.HitReactTimer = 1;
			}
			
			this.HitCounter.Hits = this.HitCounter.Hits + 1;
			this.HitCounter.UpdateText();
			
			// The special meter fills only while the Player component is enabled.
			if (this.Player.enabled)
			{
				this.SpecialMeter.Meter = this.SpecialMeter.Meter + 1;
				this.SpecialMeter.UpdateBars();
			}
			// The one shared enemy bar shows whichever enemy was hit last.
			this.HealthBar.Health = this.Health;
			this.HealthBar.MaxHealth = this.MaxHealth;
			this.HealthBar.UpdateBar();
			
			// An enemy killed in the air can still be hit, so AlreadyChecked keeps LastEnemyCheck
			// to one call per enemy.
			if (!this.AlreadyChecked)
			{
				if (this.Health <= 0)
				{
					EnemySpawner.LastEnemyCheck();
					AlreadyChecked = true;
				}
			}
	
			// Dying is set here only on the ground. An airborne kill waits for the landing logic
			// in Update.
			if (this.transform.position.y == 0)
				if (this.Health <= 0)
					this.Dying = true;
		}
	}
	
	public virtual void Main ()
	{
		// Hit reactions play at normal speed and knockUp at half speed.
		this.Character.animation["hitReactRight"].speed = 1;
		this.Character.animation["hitReactLeft"].speed = 1;
		this.Character.animation["knockUp"].speed = 0.5f;
	}
}
