/*
 * On start, a dying body stops, screams, and finds the "Darkness" sprite and "Jukebox" audio.
 * Until 4 seconds it sprays a blood effect every 0.1 s. From 4 to 5 seconds the screen darkens and
 * the music fades. After 5 seconds the current level reloads. Meanwhile the body drifts up toward
 * 1 unit above its start.
 */
using UnityEngine;
[System.Serializable]
public class DeathScript : MonoBehaviour {
	
	
	public GameObject DeathEffect;
	public GameObject Character;
	public AudioSource Jukebox;
	public AudioClip DeathScream;
	public UISprite Darkness;
	
	public float TargetHeight;
	
	public float BloodTimer = 0;
	public float DeathTimer = 0;
	
	public virtual void Start () {
		rigidbody.velocity = new Vector3(0,0,0);
		audio.PlayOneShot(DeathScream);
		TargetHeight = transform.position.y+1;
		
		Darkness = (UISprite)GameObject.Find("Darkness").GetComponent(typeof(UISprite));
		Jukebox = (AudioSource)GameObject.Find("Jukebox").GetComponent(typeof(AudioSource));
	}
	
	public virtual void Update () {
		BloodTimer+=Time.deltaTime;
		DeathTimer+=Time.deltaTime;
		// These checks run in order, so blood spawning stops once the 4-second fade begins.
		if(DeathTimer>5)Application.LoadLevel(Application.loadedLevel);
		else if(DeathTimer>4)
		{
			Color DarknessColor = Darkness.color;
			DarknessColor.a = Darkness.color.a + Time.deltaTime;
			Darkness.color = DarknessColor;
			Jukebox.volume -= Time.deltaTime;
		}
		else if(BloodTimer>0.1f){
			Instantiate(DeathEffect, new Vector3(transform.position.x + Random.Range(-0.5f,0.5f),transform.position.y+1 + Random.Range(-0.5f,0.5f), transform.position.z + Random.Range(-0.5f,0.5f)), Quaternion.identity);
			BloodTimer=0;
		}
		Vector3 BodyPosition = transform.position;
		// t = deltaTime*0.2 makes the rise very slow.
		BodyPosition.y = Mathf.Lerp(transform.position.y, TargetHeight, Time.deltaTime*0.2f);
		transform.position = BodyPosition;
		Character.animation.Play("death");
	}
	
	public virtual void Main () {
		// Plays "death" at a fifth of normal speed.
		Character.animation["death"].speed=0.2f;
	}
}
