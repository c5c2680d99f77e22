using UnityEngine;

public class SoulCounterScript : MonoBehaviour 
{
	public EnemySpawnerScript EnemySpawner;
	public UILabel Label;
	public int Souls;
	

	
	// Use this for Start, or use void Awake() if it needs to initialize FIRST
	public void Start() 
	{
		EnemySpawner = (EnemySpawnerScript)GameObject.Find("EnemySpawner").GetComponent(typeof(EnemySpawnerScript));
	}
	
	/// <summary>
	/// Every soul pickup also asks the spawner to recheck whether the stage is cleared.
	/// </summary>
	public void UpdateText()
	{
		Label.text = string.Empty + Souls;
		
		EnemySpawner.ClearCheck();
	}
}
