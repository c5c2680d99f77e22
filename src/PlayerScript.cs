/*
 * Drives a player character once per frame: it reads movement, jump, attack, dash and special
 * buttons, moves the transform directly, and picks clips by name on the Character's legacy
 * Animation component. Boolean fields such as Attacking, Jumping, Dashing, Diving, Chasing and
 * HitReact together act as a state machine that Update checks in a fixed order, while Attack, Dash
 * and ZeroOut set or clear groups of them. A combo works by ComboLength counting requested strikes
 * and Attacks counting strikes already played, with Attack advancing one strike per call. Enemy
 * hitboxes arrive through OnTriggerEnter, which interrupts any action and lowers health; both
 * death and the Special button hand control to another script by disabling this component.
 */
using UnityEngine;

[System.Serializable]
public class PlayerScript : MonoBehaviour {
	public GameObject Character;

	//Script do historia do dano
	//Script das habilidades especiais
	public SpecialMeterScript SpecialMeter;
	/// <summary>
	/// Like SpecialMeter above, HitCounter and HealthBar are overwritten in Start by lookups of
	/// named scene objects, so values set in the Inspector do not last.
	/// </summary>
	public HitCounterScript HitCounter;
	public HealthBarScript HealthBar;
	/// <summary>
	/// This class only reads and clears ChaseTarget; it never picks a target itself.
	/// </summary>
	public EnemyScript ChaseTarget;
	public SpecialScript Special;
	public DeathScript Death;
	private HitboxScript NewHitboxScript;
	
	//Espado
	public GameObject Hitbox;
	/// <summary>
	/// Latest sword hitbox instance that Attack spawns for a light strike.
	/// </summary>
	private GameObject NewHitbox;
	
	//Coisas da foice
	public HitboxScript ScytheHitboxScript;
	public GameObject ScytheHitbox;
	//Dash
	public GameObject DashHitbox;
	//Dive
	public GameObject DiveHitbox;
	//sps
	public GameObject SpecialEffect;
	public GameObject HitEffect;
	public GameObject GroundImpact;

	public Transform MainCamera;
	public Collider MyCollider;
	/// <summary>
	/// Forward speed scale while airborne, taken as the sum of absolute stick axes, so it can reach
	/// 2 on a full diagonal; it only grows during a jump.
	/// </summary>
	public float JumpMomentum = 0;
	public float JumpStart = 0;
	public float SprintSpeed = 0;
	public float FallSpeed = 0;
	public float JumpSpeed = 0;
	public float RunSpeed = 0;
	/// <summary>
	/// Limits the airborne launcher to one per jump; landing clears it.
	/// </summary>
	public bool AlreadyAirLaunched = false;
	public bool DoubleJumping = false;
	//Attack
	public bool LightCombo = false;
	public bool Attacking = false;
	public bool Sprinting = false;
	public bool Dashing = false;
	public bool Jumping = false;
	public string AttackAnim = "";
	public float AttackRange = 0;
	public float AttackSpeed = 0;
	public float AttackTimer = 0;
	public float TimeLimit = 0;
	/// <summary>
	/// Attacks counts strikes already played in the current combo.
	/// </summary>
	public int Attacks = 0;
	//Movement
	public float DashButtonTimer = 0;
	public float DashSpeed = 0;
	public float DashTimer = 0;
	/// <summary>
	/// ComboLength counts strikes requested, capped at 5 in Attack; a combo ends only when it
	/// equals Attacks and the current clip has run out.
	/// </summary>
	public int ComboLength = 0;
	public float BackgroundLimit = 0;
	public float ForegroundLimit = 0;
	public int RightLimit = 0;
	public int LeftLimit = 0;
	//Reaction
	public bool HitReact = false;
	/// <summary>
	/// Alternates between 0 and 1 to choose the hit clip; after a hit it holds 1 if hitReact1 just
	/// played and 0 if hitReact2 did.
	/// </summary>
	public int Reaction = 0;
	
	public bool Chasing = false;
	public float DiveTimer = 0;
	public bool Diving = false;
	
	public GameObject[] Blades;
	public int EXP = 0;
	
	public float GameTime = 0;
	public string ClearTime= "";
	
	
	/// <summary>
	/// Starts true, is cleared on the first hit taken, and is never set back to true in this class.
	/// </summary>
	public bool NoDamage=true;
	
	
	/// <summary>
	/// jumpLegs is started on layer 1 with weight 0 so that later code can overlay the leg pose by
	/// raising its weight to 1 during air attacks.
	/// </summary>
	void Start () {
		Application.runInBackground = true;
		Character.animation["dashAttack"].speed = 2;
		Character.animation["jump"].speed = 0.4f;
		Character.animation.Play("jumpLegs");
		Character.animation["jumpLegs"].layer = 1;
		Character.animation["jumpLegs"].weight = 0;
		ScytheHitbox.active = false;
		SpecialMeter = (SpecialMeterScript)GameObject.Find("SpecialMeterGroup").GetComponent(typeof(SpecialMeterScript));
		HitCounter = (HitCounterScript)GameObject.Find("HitCounter").GetComponent(typeof(HitCounterScript));
		HealthBar = (HealthBarScript)GameObject.Find("PlayerHealthBar").GetComponent(typeof(HealthBarScript));
		MainCamera = GameObject.Find("Main Camera").transform;
		
	}

	void Update () {
		// Grows only while this component is enabled, because Update does not run otherwise;
		// GetTime formats it.
		GameTime += Time.deltaTime;
		
		//Movement controls
		float MyVertical = Input.GetAxisRaw("Vertical") * Time.timeScale;
		// Both axes are scaled by timeScale, so at a timeScale of 0 the input reads as zero and no
		// running or turning happens.
		float MyHorizontal = Input.GetAxisRaw("Horizontal") * Time.timeScale;
		
		// While HitReact is set, all control is skipped and the else branch only waits for the
		// reaction clip to pass its cutoff.
		if(!HitReact)
		{
			//Running stuff
			if(!Attacking && !Dashing && !Diving)
			{
				if(MyVertical > 0.1f || MyVertical < -0.1f || MyHorizontal > 0.1f || MyHorizontal < -0.1f)
				{
					if(!Jumping)
					{
						if(!Sprinting)
						{
							Vector3 RunPosition = transform.position;
							RunPosition.x = RunPosition.x + (Time.deltaTime * RunSpeed * MyHorizontal);
							RunPosition.z = RunPosition.z + (Time.deltaTime * RunSpeed * MyVertical);
							transform.position = RunPosition;
							// Blend weight and clip speed follow stick magnitude; a half tilt of
							// 0.5 gives weight 2.5 and speed 0.75, and a full diagonal gives
							// weight 10 and speed 1.5.
							Character.animation.Blend("runSword", (Mathf.Abs(MyVertical) + Mathf.Abs(MyHorizontal)) * 5, 0.3f);
							Character.animation["runSword"].speed = 0.5f + (Mathf.Abs(MyVertical) + Mathf.Abs(MyHorizontal))/2;
							if(Character.animation["swordStance"].enabled == false)
							{Character.animation.Blend("swordStance");}
						}
						else
						{
							// Sprinting moves along the facing direction, which the rotation block
							// below sets from the stick.
							transform.Translate(Vector3.forward * Time.deltaTime * SprintSpeed);
							Character.animation.CrossFade("sprintSword");
						}
					}
				}
				else
				{
					// Letting go of the stick cancels a sprint and restarts the hold timing for
					// Dash.
					DashButtonTimer=0;
					Sprinting = false;
					if(!Jumping)
					{
						Character.animation.CrossFade("swordStance");
					}
				}
			}

			//Jumping stuff
			if(Input.GetButtonDown("Jump"))
			{
				if(!Dashing && !Diving)
				{
					if(!Jumping)
					{
						// A ground jump drops any combo, and its momentum comes from the current
						// stick tilt.
						Attacking = false;
						Attacks = 0;
						ComboLength = 0;
						Character.animation.Play("jump");
						JumpSpeed = JumpStart;
						JumpMomentum = Mathf.Abs(MyVertical) + Mathf.Abs(MyHorizontal);
						Jumping = true;
						Dashing = false;
						DashTimer = 0;
						
					}
					else
					{
						// A second press in the air restores JumpStart speed once per jump;
						// DoubleJumping is cleared again on landing.
						if(!DoubleJumping)
						{
							Character.animation["jumpLegs"].weight = 0;
							Character.animation.Stop("jump");
							Character.animation.Play("jump");
							JumpSpeed = JumpStart;
							DoubleJumping = true;
							Dashing = false;
							DashTimer = 0;
						}
					}
				}
			}
			
			if(Jumping == true)
			{
				if(!Attacking && !Dashing && !Diving)
				{Character.animation.CrossFade("jump");}
				Vector3 JumpPosition = transform.position;
				// Simple ballistic arc: height rises by JumpSpeed per second while JumpSpeed falls
				// by FallSpeed per second, so with JumpStart 10 and FallSpeed 20 the peak comes
				// after 0.5 s at about 2.5 units.
				JumpPosition.y = JumpPosition.y + (JumpSpeed * Time.deltaTime);
				transform.position = JumpPosition;
				JumpSpeed = JumpSpeed - (Time.deltaTime * FallSpeed);
				
				if(!Dashing && !Diving)
				{
					if(Mathf.Abs(MyVertical) + Mathf.Abs(MyHorizontal) > JumpMomentum)
					{
						JumpMomentum = Mathf.Abs(MyVertical) + Mathf.Abs(MyHorizontal);
					}
				}
				if(!Sprinting)
				{transform.Translate(Vector3.forward * Time.deltaTime * RunSpeed * JumpMomentum);}
				else
				{transform.Translate(Vector3.forward * Time.deltaTime * SprintSpeed);}
								
				// Landing snaps y to 0 and clears jump state; dashes and dives are skipped here
				// because their own branches handle touching ground.
				if(transform.position.y < 0 && !Dashing && !Diving)
				{
					Character.animation["jumpLegs"].weight = 0;					
					Character.animation.Stop("jump");
					Character.animation.Play("land");
					Vector3 LandPosition = transform.position;
					LandPosition.y = 0;
					transform.position = LandPosition;
					DoubleJumping = false;
					JumpSpeed = 0;
					Jumping = false;
					AlreadyAirLaunched = false;
					Sprinting = false;
					Dashing = false;
					DashTimer = 0;
				}
			}
			//Character rotation control
			if(!Dashing && !Diving)
			{
				Vector3 forward = MainCamera.TransformDirection(Vector3.forward);
			    forward.y = 0;
			    forward = forward.normalized;
			    // right is forward turned a quarter turn about y; with the camera facing +z,
			    // forward is (0,0,1) and right becomes (1,0,0), so the stick maps onto screen
			    // directions.
			    Vector3 right = new Vector3(forward.z, 0, -forward.x);
			    Vector3 newDir = (MyHorizontal * right) + (MyVertical * forward);
			    if(newDir != Vector3.zero)
			    {
			    	transform.rotation = Quaternion.LookRotation(newDir);
			    }
			}
			

			if(Input.GetButtonDown("LightAttack") || Input.GetButtonDown("HeavyAttack"))
			{
				if(!Dashing && !Diving)
				{
				if(!Attacking)
				{
					// Heavy attack pressed while airborne starts a dive in place of a combo
					// strike.
					bool StartedDive = false;
					if(Input.GetButtonDown("LightAttack"))
					{LightCombo=true;}
					if(Input.GetButtonDown("HeavyAttack"))
					{
						if(transform.position.y > 0)
						{
						Character.animation.Play("diveAttack");
						ChaseTarget = null;
						Jumping = false;
						Diving = true;
						StartedDive = true;
						}
					}
					if(!StartedDive)
					{
						Attacking = true;
						ComboLength += 1;
						Attack();
						Dashing = false;
						DashTimer=0;
					}
				}
				else
				{
					// An extra press is counted only when Attacks equals ComboLength, so at most
					// one strike is buffered ahead, and only presses of the same kind as the
					// running combo count.
					if(ComboLength < 5)
					{
						if(LightCombo == true)
						{
							if(Input.GetButtonDown("LightAttack"))
							{
								if(Attacks == ComboLength)
								{
									ComboLength += 1;
								}
							}
						}
						if(!LightCombo)
						{
							if(Input.GetButtonDown("HeavyAttack"))
							{
								if(Attacks == ComboLength)
								{
									ComboLength += 1;
								}
							}
						}
					}
				}
				}
			}
			
			if(Attacking == true)
			{
				AttackTimer += Time.deltaTime;
				
				if(AttackSpeed > 0)
				{
					// Attack sets AttackSpeed to 5, and it decays at 15 per second, so the forward
					// lunge lasts a third of a second and covers about 0.83 units.
					AttackSpeed -= Time.deltaTime * 15;
					if(AttackSpeed < 0)
					{
						AttackSpeed = 0;
					}
				}
				
				if(LightCombo == true)
				{
					// TimeLimit is how long a strike must run before a buffered next strike may
					// start: 0.2 s for light, 0.8 s for heavy.
					TimeLimit = 0.2f;
				}
				else
				{
					TimeLimit = 0.8f;
					if(Attacks < 5)
					{
						// For heavy strikes 1 to 4 the scythe hitbox turns on at half of
						// TimeLimit, 0.4 s; the fifth heavy strike turns it on at 0.5 s as a
						// launcher.
						if(AttackTimer > TimeLimit/2)
						{
							ScytheHitbox.active = true;
							if(Attacks == 5)
							{
								ScytheHitboxScript.Launcher = true;
							}
						}
					}
					else
					{
						if(AttackTimer > 0.5f)
						{
							ScytheHitboxScript.Launcher = true;
							ScytheHitbox.active = true;
						}
					}
				}
				
				// At TimeLimit the scythe hitbox goes off, and if a strike is buffered, the timer
				// restarts and the next strike plays.
				if(AttackTimer > TimeLimit)
				{
					ScytheHitboxScript.Launcher = false;
					ScytheHitbox.active = false;
					if(Attacks != ComboLength)
					{
						AttackTimer = 0;
						Attack();
					}
				}
				
				//Player stop attacking
					if(AttackTimer >  Character.animation[AttackAnim].length)
					{
						// Because the timer restarts whenever a strike is buffered, the combo only
						// ends once the last strike's clip has fully played with nothing queued.
						if(Attacks == ComboLength)
						{
							LightCombo = false;
							Attacking = false;
							AttackTimer = 0;
							ComboLength = 0;
							Attacks = 0;
						}
					}
				
				//Jump moving
				if(Jumping == true)
				{
					// Raises the leg overlay so an airborne attack keeps the jump leg pose;
					// landing, a double jump and a hit set it back to 0.
					Character.animation["jumpLegs"].weight = 1;
				}
				
				transform.Translate(Vector3.forward * AttackSpeed * Time.deltaTime);
			}
			
			if(!Diving)
			{
			//Movement of the character
			if(ChaseTarget == null)
			{
				
			if(!Jumping)
			{
			// Holding Dash on the ground for more than 0.1 s starts sprinting, while a release
			// within 0.1 s counts as a tap and dashes; in the air a press dashes at once.
			if(Input.GetButton("Dash"))
			{
				DashButtonTimer += Time.deltaTime;
				if(DashButtonTimer > 0.1f)
				{
					Sprinting = true;
				}
			}
			if(Input.GetButtonUp("Dash"))
			{
				if(DashButtonTimer < 0.1f)
				{
					if(!Dashing)
					{
						Dash();
					}
				}
				DashButtonTimer = 0;
				if(!Jumping)
				{
					Sprinting = false;
				}
			}
			}
			else
			{
				if(Input.GetButtonDown("Dash") && !Dashing)
				{
					Dash();
				}
			}

			}
			else
			{
				// A chase begins only if the target is still being launched (LaunchForce above 0)
				// and Dash is pressed; it jumps at speed 15 toward the target with pitch flattened
				// so only yaw changes.
				if(!Chasing)//first time chasing
				{
					if(ChaseTarget.LaunchForce > 0)
					{
						if(Input.GetButtonDown("Dash"))
						{
							ScytheHitboxScript.Launcher = false;
							AttackTimer = 0;
							Attacking = false;
							ComboLength = 0;
							Attacks = 0;
							Character.animation.Play("jump");
							JumpSpeed = 15;
							Jumping = true;
							Dashing = false;
							DashTimer = 0;
							transform.LookAt(ChaseTarget.transform.position);
							Vector3 ChaseAngles = transform.eulerAngles;
							ChaseAngles.x = 0;
							transform.eulerAngles = ChaseAngles;
							JumpMomentum = 1;
							Chasing = true;
						}
					}
					else
					{
						ChaseTarget = null;
					}
				}
			}
			
			if(Dashing == true)
			{
				// The dash hitbox slides forward in local z at 2 units per second; starting from
				// the reset z of 0, it is switched off after 0.5 s.
				Vector3 DashHitboxPosition = DashHitbox.transform.localPosition;
				DashHitboxPosition.z = DashHitboxPosition.z + (Time.deltaTime * 2);
				DashHitbox.transform.localPosition = DashHitboxPosition;
				if(DashHitbox.transform.localPosition.z > 1)
				{
					DashHitbox.transform.localPosition = new Vector3(0,1,0);
					DashHitbox.active = false;
				}
				if(transform.position.y < 0)
				{
					Character.animation["jumpLegs"].weight = 0;
					Vector3 DashLandPosition = transform.position;
					DashLandPosition.y = 0;
					transform.position = DashLandPosition;
					AlreadyAirLaunched = false;
					DoubleJumping = false;
					JumpSpeed = 0;
					Jumping = false;
				}
				DashTimer += Time.deltaTime;
				// DashSpeed starts at 20 from Dash and falls by 30 per second, reaching zero after
				// about 0.67 s.
				DashSpeed -= Time.deltaTime * 30;
				transform.Translate(Vector3.forward * DashSpeed * (Time.deltaTime));
				// The dash ends 0.08 s before its clip does and re-enables the collider that Dash
				// turned off; if still above ground, the jump branch takes over the fall.
				if(DashTimer > Character.animation["dashAttack"].length - 0.08f)
				{
					DashHitbox.transform.localPosition = new Vector3(0,1,0);
					DoubleJumping = false;
					if(transform.position.y > 0)
					{Jumping = true;}
					else
					{
					JumpSpeed = 0;
					Jumping = false;
					}
					MyCollider.enabled = true;
					Sprinting = false;
					Dashing = false;
					DashTimer = 0;
				}
				
			}
			
			if(!Attacking)
			{
			// Any stick input outside an attack cancels a chase.
			if(MyVertical > 0.1f || MyVertical < -0.1f || MyHorizontal > 0.1f || MyHorizontal < -0.1f )
			{
				ChaseTarget = null;
				Chasing = false;
			}
			}
			
			if(ChaseTarget != null)
			{
				if(Chasing == true)
				{
					// The player keeps facing the target while its LaunchForce is not negative;
					// once it turns negative the chase drops and the player falls.
					if(ChaseTarget.LaunchForce >= 0)
					{
						transform.LookAt(ChaseTarget.transform.position);
						Vector3 ChaseAngles = transform.eulerAngles;
						ChaseAngles.x = 0;
						transform.eulerAngles = ChaseAngles;
					}
					else
					{
						ChaseTarget = null;
						Chasing = false;
						Jumping = true;
					}
				}
			}
			}
			else
			{
				// A dive waits 0.333 s in place, then enables its hitbox and moves 20 units per
				// second both forward and down in local space until the ground is reached.
				DiveTimer += Time.deltaTime;
				if(DiveTimer > 0.333f)
				{
					DiveHitbox.active = true;
					transform.Translate(Vector3.forward * 20 * Time.deltaTime);
					transform.Translate(Vector3.down * 20 * Time.deltaTime);
				}
					// On touching the ground, the impact effect spawns just above the floor and
					// the dive hitbox returns to its rest position.
					if(transform.position.y < 0)
					{
						Vector3 DivePosition = transform.position;
						DivePosition.y = 0;
						transform.position = DivePosition;
						Instantiate(GroundImpact,transform.position + Vector3.up * 0.1f,Quaternion.identity);
						DiveHitbox.transform.localPosition = new Vector3(0,0.5f,0.5f);
						DiveHitbox.active = false;
						Character.animation["jumpLegs"].weight = 0;					
						Character.animation.Stop("jump");
						Character.animation.Play("crouchIdle");
						DiveTimer = 0;
						Diving = false;
						
						AlreadyAirLaunched = false;
						DoubleJumping = false;
						JumpSpeed = 0;
						Jumping = false;
					}
				
			}
		}
		else
		{
			if(Reaction == 1)
			{
				// The reaction ends at 30% of the clip (length divided by 3.333), so a 1 s clip
				// frees control after 0.3 s and then fades out over 0.3 s.
				if(Character.animation["hitReact1"].time > (Character.animation["hitReact1"].length)/3.333f)
				{
					Character.animation.Blend("hitReact1", 0, 0.3f);
					HitReact = false;
				}
			}
			else
			{
				if(Character.animation["hitReact2"].time > (Character.animation["hitReact2"].length)/3.333f)
				{
					Character.animation.Blend("hitReact2", 0, 0.3f);
					HitReact = false;
				}
			}
		}
		
		if(Input.GetButtonDown("Special"))
		{
			if(!HitReact)
			{
				// A special costs 20 meter; ZeroOut cancels any action first, and disabling this
				// component stops its Update until something enables it again.
				if(SpecialMeter.Meter >= 20)
				{
					Instantiate(SpecialEffect,new Vector3(transform.position.x,transform.position.y + 1,transform.position.z), Quaternion.identity);
					ZeroOut();
					SpecialMeter.Meter -= 20;
					SpecialMeter.UpdateBars();
					SpecialMeter.RemoveGlows();
					Special.enabled = true;
					enabled = false;
				}
			}
		}
		
		//Reset physics
		rigidbody.velocity = new Vector3(0,0,0);
		
		//Limits
		Vector3 LimitedPosition = transform.position;
		// Velocity was zeroed just above so physics adds no drift; the position is then clamped to
		// x in [LeftLimit, RightLimit] and z in [ForegroundLimit, BackgroundLimit].
		if(LimitedPosition.x > RightLimit)
		{
			LimitedPosition.x = RightLimit;
		}
		else if(LimitedPosition.x < LeftLimit)
		{
			LimitedPosition.x = LeftLimit;
		}
		if(LimitedPosition.z > BackgroundLimit)
		{
			LimitedPosition.z = BackgroundLimit;
		}
		else if(LimitedPosition.z < ForegroundLimit)
		{
			LimitedPosition.z = ForegroundLimit;
		}
		transform.position = LimitedPosition;
		
		
		// Keys 1 to 3 toggle the first three Blades, so the array needs at least three entries.
		if(Input.GetKeyDown("1"))
		{
			if(Blades[0].active == false)
			{
				Blades[0].active = true;
			}
			else Blades[0].active = false;
		}
		if(Input.GetKeyDown("2"))
		{
			if(Blades[1].active == false)
			{
				Blades[1].active = true;
			}
			else Blades[1].active = false;
		}
		if(Input.GetKeyDown("3"))
		{
			if(Blades[2].active == false)
			{
				Blades[2].active = true;
			}
			else Blades[2].active = false;
		}
		
	}


	/// <summary>
	/// Plays the next strike: it caps ComboLength at 5, rewinds every strike clip, and, if a strike
	/// is owed, picks the clip by Attacks (0 to 4) and by light or heavy, then increments Attacks.
	/// </summary>
	public void Attack()
	{
		if(ComboLength > 5)
		{
			ComboLength = 5;
		}
		
			//Reset attack hitbox
			ScytheHitbox.transform.localPosition = new Vector3(-0.333f, -0.95f, 0);
			// Rewinding all strike clips makes a replayed clip start from its first frame.
			Character.animation["launcher"].time = 0;
			Character.animation["swordStrike1"].time = 0;
			Character.animation["swordStrike2"].time = 0;
			Character.animation["swordStrike3"].time = 0;
			Character.animation["swordStrike4"].time = 0;
			Character.animation["swordStrike5"].time = 0;
			
			Character.animation["heavySwordStrike1"].time = 0;
			Character.animation["heavySwordStrike2"].time = 0;
			Character.animation["heavySwordStrike3"].time = 0;
			Character.animation["heavySwordStrike4"].time = 0;
			Character.animation["heavySwordStrike5"].time = 0;
			
			if(Attacks < ComboLength)
			{
				if(Attacks == 0)
				{
					if(LightCombo == true)
					{
						AttackAnim = "swordStrike1";
						AttackRange = 1;
					}
					else AttackAnim = "heavySwordStrike1";
					Character.animation.Play(AttackAnim);
					Attacks += 1;
				}
				else if(Attacks == 1)
				{
					if(LightCombo == true)
					{
						AttackAnim = "swordStrike2";
						AttackRange = 1;
					}
					else AttackAnim = "heavySwordStrike2";
					Character.animation.Play(AttackAnim);
					Attacks += 1;
				}
				else if(Attacks == 2)
				{
					if(LightCombo == true)
					{
						AttackAnim = "swordStrike3";
						AttackRange = 1;
					}
					else AttackAnim = "heavySwordStrike3";
					Character.animation.Play(AttackAnim);
					Attacks += 1;
				}
				else if(Attacks == 3)
				{
					if(LightCombo == true)
					{
						AttackAnim = "swordStrike4";
						AttackRange = 1;
					}
					else AttackAnim = "heavySwordStrike4";
					Character.animation.Play(AttackAnim);
					Attacks += 1;
				}
				else if(Attacks == 4)
				{
					if(LightCombo == true)
					{
						// The fifth light strike is a launcher on the ground or on the first air
						// launch of a jump, and swordStrike5 once the player has already been air
						// launched.
						if(transform.position.y == 0)
						{
							AttackAnim = "launcher";
							AttackRange = 1.5f;
						}
						else
						{
							if(!AlreadyAirLaunched)
							{
								AttackAnim = "launcher";
								AttackRange = 1.5f;
							}
							else
							{
								AttackAnim = "swordStrike5";
								AttackRange = 1.5f;
							}
						}
					}
					else AttackAnim = "heavyLauncher";
					Character.animation.Play(AttackAnim);
					Attacks += 1;
				}
				AttackSpeed = 5;
			}
			
			if(LightCombo == true)
			{
				// Light strikes spawn a new Hitbox 1 unit up and AttackRange ahead, while heavy
				// strikes use the attached scythe hitbox.
				NewHitbox = (GameObject)Instantiate(Hitbox,transform.position + Vector3.up * 1 + transform.forward * AttackRange, Quaternion.identity);
				// On the fifth light strike the spawned hitbox becomes a launcher or, after an air
				// launch, a knocker; Jumping is set so the airborne branch keeps running, and any
				// chase is dropped.
				if(Attacks == 5)
				{
					
					if(!AlreadyAirLaunched)
					{
						NewHitboxScript = (HitboxScript)NewHitbox.GetComponent(typeof(HitboxScript));
						
						NewHitboxScript.Launcher = true;
						
						if(transform.position.y > 0)
						{
							AlreadyAirLaunched = true;
							Jumping = true;
						}
					}
					else
					{
						NewHitboxScript =
						(HitboxScript)NewHitbox.GetComponent(typeof(HitboxScript));
						
						NewHitboxScript.Knocker = true;
						Jumping = true;
					}
					ChaseTarget = null;
					Chasing = false;
				}
			}
	}

	/// <summary>
	/// In the air a dash first drives the player down with JumpSpeed -10; MyCollider stays off
	/// until the dash ends or ZeroOut runs, and any combo is dropped.
	/// </summary>
	public void Dash()
	{
		if(transform.position.y > 0)
		{
			Character.animation.Play("jumpLegs");
			JumpSpeed = -10;
		}
		ChaseTarget = null;
		Chasing = false;
		Character.animation["dashAttack"].time = 0;
		Character.animation.Play("dashAttack");
		MyCollider.enabled = false;
		DashHitbox.active = true;
		DashSpeed = 20;
		Dashing = true;
		LightCombo = false;
		Attacking = false;
		JumpMomentum = 0;
		AttackTimer = 0;
		ComboLength = 0;
		Attacks = 0;
	}
	
	
	void OnTriggerEnter(Collider other) {
		if(enabled == true)
		{
			// DashTimer is 0 outside a dash, so hits land then; during a dash they are ignored
			// until 0.37 s have passed.
			if(DashTimer == 0 || DashTimer > 0.37f)
			{	//Pseudo Invincibility
				if(other.tag == "EnemyHitbox")
				{
					NoDamage = false;
					Character.animation.Stop();
					Character.animation.Play("jumpLegs");
					Character.animation["jumpLegs"].weight = 0;
					Character.animation["hitReact1"].time = 0;
					Character.animation["hitReact2"].time = 0;
					if(Reaction == 0)
					{
						Character.animation.Play("hitReact1");
						Reaction = 1;
					}
					else // Reaction == 1
					{
						Character.animation.Play("hitReact2");
						Reaction = 0;
					}
					GameObject NewHitEffect = (GameObject)Instantiate(HitEffect,transform.position + Vector3.up * (1 + Random.value * 0.5f) , Quaternion.identity);
					// Parenting makes the hit effect follow the player.
					NewHitEffect.transform.parent = transform;
					ZeroOut();
					HitReact = true;
					// Destroying the enemy hitbox keeps one hitbox from landing more than once.
					Destroy(other.gameObject);
					HitCounter.Timer = 1;
					HitCounter.Hits = 0;
					// Each hit costs 10 health, so from 100 the tenth hit reaches 0 and hands
					// control to Death.
					HealthBar.Health -= 10;
					HealthBar.UpdateBar();
					if(HealthBar.Health <= 0)
					{
						//pseudo death...
						enabled = false;
						Death.enabled = true;
					}
				}
			}	
		}
	}
	
	/// <summary>
	/// Cancels every action, hitbox and timer; Jumping stays true when airborne so the fall
	/// continues, and HitReact and Reaction are left untouched.
	/// </summary>
	public void ZeroOut()
	{
		if(transform.position.y > 0)
		{
			Jumping = true;
		}
		ScytheHitbox.active = false;
		DashHitbox.active = false;
		DiveHitbox.active = false;
		MyCollider.enabled = true;
		ChaseTarget = null;
		LightCombo = false;
		Attacking = false;
		Chasing = false;
		Dashing = false;
		Diving = false;
		DashButtonTimer = 0;
		ComboLength = 0;
		DashSpeed = 0;
		DiveTimer = 0;
		JumpMomentum = 0;
		JumpSpeed = 0;
		AttackSpeed = 0;
		AttackTimer = 0;
		Attacks = 0;
	}
	
	 public void GetTime()
     {
     	// Whole seconds are split into minutes and seconds; for example, 125.7 becomes 2 and 5 and
     	// formats as "02:05".
     	int Minutes = ((int)GameTime / 60);
     	int Seconds = ((int)GameTime % 60);
     	ClearTime = string.Format("{0:00}:{1:00}",Minutes,Seconds);
     }
}
