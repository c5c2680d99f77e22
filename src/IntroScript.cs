/*
 * Runs a timed intro cutscene as a phase machine and then hands control to gameplay. Start hides
 * the HUD, parks the character 100 units up, blanks every letter label and blood fill, and spawns
 * a ground impact at that height. Update moves Phase from 1 to 6 on the shared Timer; phase 3
 * waits for the LightAttack button, and Timer is reset only on entering phases 4 and 5. Phase 6
 * calls ReadyKillAnimation each frame, which plays the READY? and KILL! overlay on its own
 * ReadyKillTimer and ends by calling StartGame, which snaps everything to its final state and
 * removes this component.
 */
using System;
using UnityEngine;

[System.Serializable]
public class IntroScript : MonoBehaviour
{
	public EnemySpawnerScript EnemySpawner;
	
	public CameraScript MainCamera;
	public PlayerScript Player;
	
	public GameObject GroundImpact;
	
	public GameObject Character;
	public GameObject PlayerHUD;
	public GameObject KickAss;
	public GameObject Scythe;
	public GameObject ScytheWhiteParticles;
	public GameObject ScytheRedParticles;
	public WeaponTrail ScytheTrail;
	public Light ScytheLight;
	
	/// <summary>
	/// Set once in phase 2 when the landing impact spawns; StartGame plays Deathwatch only while
	/// this is still false, so the music is not started twice.
	/// </summary>
	public bool GroundImpacted;
	public UISprite Darkness;
	public float Timer;
	/// <summary>
	/// 1 fades in and drops the character, 2 plays the landing clips, 3 waits for input, 4 lights
	/// the scythe, 5 turns the scythe, 6 runs the overlay.
	/// </summary>
	public int Phase = 1;
	
	public UILabel R;
	public UILabel E;
	public UILabel A;
	public UILabel D;
	public UILabel Y;
	public UILabel QuestionMark;
	public UILabel K;
	public UILabel I;
	public UILabel L1;
	public UILabel L2;
	public UILabel ExclamationPoint;
	public UILabel WhiteK;
	public UILabel WhiteI;
	public UILabel WhiteL1;
	public UILabel WhiteL2;
	public UILabel WhiteExclamationPoint;
	
	public UISprite ReadyBlood;
	public UISprite KillBlood;
	public UISprite WhiteKillBlood;
	public GameObject WhiteKill;
	
	public GameObject IntroPanel;
	/// <summary>
	/// Advances by deltaTime times IntroSpeed, so an IntroSpeed of 2 plays phase 6 in half the
	/// time, and 0 freezes it.
	/// </summary>
	public float ReadyKillTimer;
	public float IntroSpeed;
	
	public AudioSource Jukebox;
	public AudioClip Deathwatch;
	
	/// <summary>
	/// Color is a struct, so it is copied, changed and written back as a whole.
	/// </summary>
	private static void SetAlpha (UIWidget widget, float alpha){
		Color color = widget.color;
		color.a = alpha;
		widget.color = color;
	}
	
	public virtual void  Start (){
		// The character is kept 100 units up, out of the scene, until phase 1 drops it to y 0 at 2
		// seconds.
		Vector3 position = Character.transform.position;
		position.y = 100;
		Character.transform.position = position;
		Character.animation.Stop ();
		
		// EnemySpawner, MainCamera, PlayerHUD, KickAss, Darkness and Jukebox are found by object
		// name here, replacing any value set in the inspector.
		EnemySpawner = (EnemySpawnerScript)GameObject.Find ("EnemySpawner").GetComponent (typeof(EnemySpawnerScript));
		
		MainCamera = (CameraScript)GameObject.Find ("Main Camera").GetComponent (typeof(CameraScript));
		PlayerHUD = GameObject.Find ("PlayerHUD");
		PlayerHUD.active = false;
		
		KickAss = GameObject.Find ("KickAss");
		KickAss.transform.localScale = new Vector3 (0, 0, 0);
		
		Darkness = (UISprite)GameObject.Find ("Darkness").GetComponent (typeof(UISprite));
		SetAlpha (Darkness, 1);
		
		Jukebox = GameObject.Find ("Jukebox").GetComponent<AudioSource> ();
		
		SetAlpha (R, 0);
		SetAlpha (E, 0);
		SetAlpha (A, 0);
		SetAlpha (D, 0);
		SetAlpha (Y, 0);
		SetAlpha (QuestionMark, 0);
		SetAlpha (K, 0);
		SetAlpha (I, 0);
		SetAlpha (L1, 0);
		SetAlpha (L2, 0);
		SetAlpha (ExclamationPoint, 0);
		// The KILL letters start at five times their size and shrink back to 1 while they fade in.
		K.transform.localScale = new Vector3 (5, 5, 1);
		I.transform.localScale = new Vector3 (5, 5, 1);
		L1.transform.localScale = new Vector3 (5, 5, 1);
		L2.transform.localScale = new Vector3 (5, 5, 1);
		ExclamationPoint.transform.localScale = new Vector3 (5, 5, 1);
		SetAlpha (WhiteK, 0);
		SetAlpha (WhiteI, 0);
		SetAlpha (WhiteL1, 0);
		SetAlpha (WhiteL2, 0);
		SetAlpha (WhiteExclamationPoint, 0);
		ReadyBlood.fillAmount = 0;
		KillBlood.fillAmount = 0;
		SetAlpha (WhiteKillBlood, 0);
		
		// Spawned at y 100, where the character is parked.
		Instantiate (GroundImpact, new Vector3 (0, 100, 0), Quaternion.identity);
	}
	
	public virtual void  Update (){
		Timer += Time.deltaTime;
		
		if (Phase == 1) {
			// Alpha falls by 1 per second, so it reaches 0 after about 1 second; the snap to 0 at
			// 2 seconds removes any negative value left after that.
			SetAlpha (Darkness, Darkness.color.a - Time.deltaTime);
			if (Timer > 2) {
				Vector3 position = Character.transform.position;
				position.y = 0;
				Character.transform.position = position;
				Character.animation.Play ();
				SetAlpha (Darkness, 0);
				Phase = 2;
			}
		}
		else if (Phase == 2) {
			// The highest threshold is tested first, so each branch covers one time window: 2.2 to
			// 3 spawns the impact once, 3 to 3.4 cross-fades to intro2 on every frame, and past
			// 3.4 the phase moves on.
			if (Timer > 3.4f) {
				Character.animation.CrossFade ("intro3");
				Phase = 3;
			} else if (Timer > 3) {
				Character.animation.CrossFade ("intro2");
			} else if (Timer > 2.2f && !GroundImpacted) {
				Instantiate (GroundImpact, new Vector3 (0, 0.1f, 0), Quaternion.identity);
				GroundImpacted = true;
				
				Jukebox.clip = Deathwatch;
				Jukebox.Play ();
			}
		}
		else if (Phase == 3) {
			// Grows by 5 per second, so from 0 it reaches 1 in about 0.2 seconds and is then
			// clamped to exactly 1.
			if (KickAss.transform.localScale.x < 1) {
				Vector3 scale = KickAss.transform.localScale;
				scale.x += Time.deltaTime * 5;
				scale.y += Time.deltaTime * 5;
				scale.z += Time.deltaTime * 5;
				KickAss.transform.localScale = scale;
				if (KickAss.transform.localScale.x > 1) {
					KickAss.transform.localScale = new Vector3 (1, 1, 1);
				}
			}
			
			// This is the only way out of phase 3; Timer is reset so phase 4 measures from the
			// button press.
			if (Input.GetButtonDown ("LightAttack")) {
				ScytheWhiteParticles.active = true;
				ScytheRedParticles.active = true;
				ScytheTrail.enabled = true;
				Timer = 0;
				Phase = 4;
			}
		}
		else if (Phase == 4) {
			// Shrinks at the same rate of 5 per second and is clamped at 0.
			if (KickAss.transform.localScale.x > 0) {
				Vector3 scale = KickAss.transform.localScale;
				scale.x -= Time.deltaTime * 5;
				scale.y -= Time.deltaTime * 5;
				scale.z -= Time.deltaTime * 5;
				KickAss.transform.localScale = scale;
				if (KickAss.transform.localScale.x < 0) {
					KickAss.transform.localScale = new Vector3 (0, 0, 0);
				}
			}
			
			// Rises about 1 per second and is set to exactly 1 when the phase ends.
			ScytheLight.intensity += Time.deltaTime;
			
			if (Timer > 1) {
				Character.animation.CrossFade ("intro4");
				ScytheLight.intensity = 1;
				Phase = 5;
				Timer = 0;
			}
		}
		else if (Phase == 5) {
			Vector3 angles = Scythe.transform.localEulerAngles;
			// Each frame covers deltaTime times 5 of the remaining distance, easing the yaw toward
			// 0; the Euler angle reads back in 0 to 360, so a yaw of 350 moves down through 180
			// rather than up.
			angles.y = Mathf.Lerp (Scythe.transform.localEulerAngles.y, 0, Time.deltaTime * 5);
			Scythe.transform.localEulerAngles = angles;
			
			if (Timer > 1) {
				angles = Scythe.transform.localEulerAngles;
				angles.y = 0;
				Scythe.transform.localEulerAngles = angles;
				// Cleared here and again in StartGame.
				MainCamera.Intro = false;
				Phase = 6;
			} else if (Timer > 0.7f) {
				Character.animation.CrossFade ("swordStance");
			}
		}
		else if (Phase == 6) {
			ReadyKillAnimation ();
		}
	}
	
	/// <summary>
	/// Splits ReadyKillTimer into windows: 0 to 1 shows READY? one letter per sixth, 1 to 2 fades
	/// it out, 2 to 3 shows KILL! one letter per 0.2, 3 to 4.5 plays a white flash, 4.5 to 5.5
	/// collapses the panel, and 5.5 to 6.5 starts the game.
	/// </summary>
	public virtual void  ReadyKillAnimation (){
		// The camera pitch eases toward 15 and this object's yaw toward 90, the same values
		// StartGame sets outright.
		Vector3 cameraAngles = MainCamera.transform.localEulerAngles;
		cameraAngles.x = Mathf.Lerp (
			MainCamera.transform.localEulerAngles.x,
			15,
			Time.deltaTime * IntroSpeed
		);
		MainCamera.transform.localEulerAngles = cameraAngles;
		
		Vector3 angles = transform.localEulerAngles;
		angles.y = Mathf.Lerp (
			transform.localEulerAngles.y,
			90,
			Time.deltaTime * IntroSpeed
		);
		transform.localEulerAngles = angles;
		
		ReadyKillTimer += Time.deltaTime * IntroSpeed;
		
		// 0.5 is the third sixth, in line with the 1/6 steps around it.
		if (ReadyKillTimer < 1f / 6) {
			ReadyBlood.fillAmount += Time.deltaTime * IntroSpeed;
			
			// The alpha rate is 9 per timer unit, so each letter is fully shown after about a
			// ninth of its one-sixth window.
			SetAlpha (R, R.color.a + Time.deltaTime * 6 * IntroSpeed * 1.5f);
		} else if (ReadyKillTimer < 2f / 6) {
			ReadyBlood.fillAmount += Time.deltaTime * IntroSpeed;
			
			SetAlpha (E, E.color.a + Time.deltaTime * 6 * IntroSpeed * 1.5f);
		} else if (ReadyKillTimer < 0.5f) {
			ReadyBlood.fillAmount += Time.deltaTime * IntroSpeed;
			
			SetAlpha (A, A.color.a + Time.deltaTime * 6 * IntroSpeed * 1.5f);
		} else if (ReadyKillTimer < 4f / 6) {
			ReadyBlood.fillAmount += Time.deltaTime * IntroSpeed;
			
			SetAlpha (D, D.color.a + Time.deltaTime * 6 * IntroSpeed * 1.5f);
		} else if (ReadyKillTimer < 5f / 6) {
			ReadyBlood.fillAmount += Time.deltaTime * IntroSpeed;
			
			SetAlpha (Y, Y.color.a + Time.deltaTime * 6 * IntroSpeed * 1.5f);
		} else if (ReadyKillTimer < 1) {
			// The fill rate is doubled in the last sixth, so the fill, about 5/6 by now, ends near
			// 1 at ReadyKillTimer 1.
			ReadyBlood.fillAmount += Time.deltaTime * 2 * IntroSpeed;
			
			SetAlpha (QuestionMark, QuestionMark.color.a + Time.deltaTime * 6 * IntroSpeed * 1.5f);
		} else if (ReadyKillTimer < 2) {
			// Setting the fill to 0.99999 works as a one-shot flag: the snap to full alpha runs on
			// the first frame the fill is exactly 1 and never again.
			if (ReadyBlood.fillAmount == 1) {
				ReadyBlood.fillAmount = 0.99999f;
				SetAlpha (R, 1);
				SetAlpha (E, 1);
				SetAlpha (A, 1);
				SetAlpha (D, 1);
				SetAlpha (Y, 1);
				SetAlpha (QuestionMark, 1);
			}
			
			// Fades at 1 per timer unit, so a full letter reaches 0 at the end of the 1 to 2
			// window.
			SetAlpha (R, R.color.a - Time.deltaTime * IntroSpeed);
			SetAlpha (E, E.color.a - Time.deltaTime * IntroSpeed);
			SetAlpha (A, A.color.a - Time.deltaTime * IntroSpeed);
			SetAlpha (D, D.color.a - Time.deltaTime * IntroSpeed);
			SetAlpha (Y, Y.color.a - Time.deltaTime * IntroSpeed);
			SetAlpha (QuestionMark, QuestionMark.color.a - Time.deltaTime * IntroSpeed);
			SetAlpha (ReadyBlood, ReadyBlood.color.a - Time.deltaTime * IntroSpeed);
		} else if (ReadyKillTimer < 2.2f) {
			// The alpha rate is 5 per unit over a 0.2 window, which brings each letter from 0 to 1
			// just as its window ends, while the scale eases from 5 toward 1.
			KillBlood.fillAmount += Time.deltaTime * IntroSpeed;
			
			SetAlpha (K, K.color.a + Time.deltaTime * 5 * IntroSpeed);
			K.transform.localScale = Vector3.Lerp (
				K.transform.localScale,
				new Vector3 (1, 1, 1),
				Time.deltaTime * 25 * IntroSpeed
			);
		} else if (ReadyKillTimer < 2.4f) {
			KillBlood.fillAmount += Time.deltaTime * IntroSpeed;
			
			SetAlpha (I, I.color.a + Time.deltaTime * 5 * IntroSpeed);
			I.transform.localScale = Vector3.Lerp (
				I.transform.localScale,
				new Vector3 (1, 1, 1),
				Time.deltaTime * 25 * IntroSpeed
			);
		} else if (ReadyKillTimer < 2.6f) {
			KillBlood.fillAmount += Time.deltaTime * IntroSpeed;
			
			SetAlpha (L1, L1.color.a + Time.deltaTime * 5 * IntroSpeed);
			L1.transform.localScale = Vector3.Lerp (
				L1.transform.localScale,
				new Vector3 (1, 1, 1),
				Time.deltaTime * 25 * IntroSpeed
			);
		} else if (ReadyKillTimer < 2.8f) {
			KillBlood.fillAmount += Time.deltaTime * IntroSpeed;
			
			SetAlpha (L2, L2.color.a + Time.deltaTime * 5 * IntroSpeed);
			L2.transform.localScale = Vector3.Lerp (
				L2.transform.localScale,
				new Vector3 (1, 1, 1),
				Time.deltaTime * 25 * IntroSpeed
			);
		} else if (ReadyKillTimer < 3) {
			// The fill rate is doubled for the final 0.2, so the fill ends near 1.
			KillBlood.fillAmount += Time.deltaTime * 2 * IntroSpeed;
			
			SetAlpha (ExclamationPoint, ExclamationPoint.color.a + Time.deltaTime * 5 * IntroSpeed);
			ExclamationPoint.transform.localScale = Vector3.Lerp (
				ExclamationPoint.transform.localScale, 
				new Vector3 (1, 1, 1),
				Time.deltaTime * 25 * IntroSpeed
			);
		} else if (ReadyKillTimer < 4.5f) {
			// The same one-shot trick as READY: the letters are snapped to scale 1 and the white
			// copies are shown at full alpha for the flash.
			if (KillBlood.fillAmount == 1) {
				KillBlood.fillAmount = 0.99999f;
				K.transform.localScale = new Vector3 (1, 1, 1);
				I.transform.localScale = new Vector3 (1, 1, 1);
				L1.transform.localScale = new Vector3 (1, 1, 1);
				L2.transform.localScale = new Vector3 (1, 1, 1);
				ExclamationPoint.transform.localScale = new Vector3 (1, 1, 1);
				SetAlpha (WhiteK, 1);
				SetAlpha (WhiteI, 1);
				SetAlpha (WhiteL1, 1);
				SetAlpha (WhiteL2, 1);
				SetAlpha (WhiteExclamationPoint, 1);
				SetAlpha (WhiteKillBlood, 1);
			}
			
			SetAlpha (WhiteK, WhiteK.color.a - Time.deltaTime * IntroSpeed);
			SetAlpha (WhiteI, WhiteI.color.a - Time.deltaTime * IntroSpeed);
			SetAlpha (WhiteL1, WhiteL1.color.a - Time.deltaTime * IntroSpeed);
			SetAlpha (WhiteL2, WhiteL2.color.a - Time.deltaTime * IntroSpeed);
			SetAlpha (WhiteExclamationPoint, WhiteExclamationPoint.color.a - Time.deltaTime * IntroSpeed);
			SetAlpha (WhiteKillBlood, WhiteKillBlood.color.a - Time.deltaTime * IntroSpeed);
			
			// WhiteKill widens and heightens by 1 per timer unit while the white copies fade out
			// over the same unit.
			Vector3 whiteKillScale = WhiteKill.transform.localScale;
			whiteKillScale.x += Time.deltaTime * IntroSpeed;
			whiteKillScale.y += Time.deltaTime * IntroSpeed;
			WhiteKill.transform.localScale = whiteKillScale;
		} else if (ReadyKillTimer < 5.5f) {
			// Easing toward a y scale of 0 squashes the panel flat while it doubles in width.
			IntroPanel.transform.localScale = Vector3.Lerp (
				IntroPanel.transform.localScale,
				new Vector3 (2, 0, 1),
				Time.deltaTime * 10 * IntroSpeed
			);
		} else if (ReadyKillTimer < 6.5f) {
			// Called on each frame in this window until the Destroy in StartGame takes effect.
			StartGame ();
		}
	}
	
	/// <summary>
	/// Sets the end state outright instead of relying on the eased values having arrived: the music
	/// if it is not yet playing, the pose, the angles, the scythe effects, the HUD, the player, and
	/// the first enemy spawn.
	/// </summary>
	public virtual void  StartGame (){
		if (!GroundImpacted) {
			Jukebox.clip = Deathwatch;
			Jukebox.Play ();
		}
		
		Character.animation.Play ("swordStance");
		
		Vector3 position = Character.transform.position;
		position.y = 0;
		Character.transform.position = position;
		
		Vector3 cameraAngles = MainCamera.transform.localEulerAngles;
		cameraAngles.x = 15;
		MainCamera.transform.localEulerAngles = cameraAngles;
		Vector3 scytheAngles = Scythe.transform.localEulerAngles;
		scytheAngles.y = 0;
		Scythe.transform.localEulerAngles = scytheAngles;
		Vector3 angles = transform.localEulerAngles;
		angles.y = 90;
		transform.localEulerAngles = angles;
		
		ScytheWhiteParticles.active = true;
		ScytheRedParticles.active = true;
		ScytheTrail.enabled = true;
		ScytheLight.intensity = 1;
		
		MainCamera.Intro = false;
		
		// The player component is enabled only here, so input drives the player only after the
		// intro has finished.
		PlayerHUD.active = true;
		Player.enabled = true;
		
		SetAlpha (Darkness, 0);
		EnemySpawner.Spawn ();
		
		// Destroying this component, not its GameObject, stops Update, so no later phase runs.
		Destroy (IntroPanel);
		Destroy (this);
	}
}
