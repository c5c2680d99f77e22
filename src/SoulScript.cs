/*
 * Moves a collectible soul. It first drifts outward and upward at speeds that decay to zero, while
 * a growing homing pull draws it to a point one unit above the player. On arrival it adds one to
 * the soul counter, stops its particles, and destroys itself a second later.
 */
using UnityEngine;

public class SoulScript : MonoBehaviour 
{
	public SoulCounterScript SoulCounter;
	public ParticleSystem Particles;
	public Transform Player;
	
	public int DirectionX;
	public int DirectionZ;
	
	public float SpeedX;
	public float SpeedY;
	public float SpeedZ;
	public float HomingSpeed;
	
	public float DeathTimer;
	
	public float Distance;

	
	// Use this for Start, or use void Awake() if it needs to initialize FIRST
	public void Start() 
	{
		SoulCounter = (SoulCounterScript)GameObject.Find("SoulCounter").GetComponent(typeof(SoulCounterScript));
		Player = GameObject.Find("Player").transform;
		
		SpeedX = Random.value * SpeedY;
		SpeedZ = Random.value * SpeedY;
		
		// Random.Range with int bounds excludes the maximum, so this gives 1 or 2. A 2 is then
		// mapped to -1, making each axis direction +1 or -1 with equal odds.
		DirectionX = Random.Range(1, 3);
		DirectionZ = Random.Range(1, 3);
		
		if(DirectionX == 2)
			DirectionX = -1;
		if(DirectionZ == 2)
			DirectionZ = -1;
	}
	
	// Update is called once per frame
	public void Update () 
	{	
		// Speeds drop by one unit per second to zero. They are added to the position each frame
		// without deltaTime scaling.
		if(SpeedX > 0)
		{
			SpeedX -= Time.deltaTime;
			
			if(SpeedX < 0)
				SpeedX = 0;
		}
		if(SpeedY > 0)
		{
			SpeedY -= Time.deltaTime;
			
			if(SpeedY < 0)
				SpeedY = 0;
		}
		if(SpeedZ > 0)
		{
			SpeedZ -= Time.deltaTime;
			
			if(SpeedZ < 0)
				SpeedZ = 0;
		}
		
		Vector3 position = transform.position;
		position.x = position.x + (SpeedX * DirectionX);
		position.z = position.z + (SpeedZ * DirectionZ);
		position.y += SpeedY;
		transform.position = position;
		
		
		// The homing speed grows 10 per second. After 2 s the soul closes 20 units per second on
		// its target.
		HomingSpeed += Time.deltaTime * 10;
		transform.position = Vector3.MoveTowards(transform.position, new Vector3(Player.position.x, Player.position.y + 1, Player.position.z), 
										HomingSpeed * Time.deltaTime);
		
		Distance = Vector3.Distance(new Vector3(Player.position.x, Player.position.y + 1, Player.position.z), transform.position);
		
		if(Distance < 0.01f)
		{
			name = "CollectedSoul";
			Particles.Stop();
			
			// DeathTimer is zero only on the first arriving frame, so the counter increments once
			// per soul.
			if(DeathTimer == 0)
			{
				SoulCounter.Souls += 1;
				SoulCounter.UpdateText();
			}
			
			
			DeathTimer += Time.deltaTime;
			
			if(DeathTimer > 1)
				Destroy(this.gameObject);
		}
	}
}
