using UnityEngine;

public class HealthBarScript : MonoBehaviour {
	//Values
	public float MaxHealth;
	public float Health;
	
	public virtual void Start ()
	{
		this.Health = MaxHealth;
	}
	
	public virtual void UpdateBar ()
	{
		int ZeroHeight = 0;
		Vector3 ZeroHeightTemp = this.transform.parent.transform.localPosition;
		ZeroHeightTemp.y = ZeroHeight;
		this.transform.parent.transform.localPosition = ZeroHeightTemp;
		// Overkill is clamped so the bar never goes negative. For example, 30 of 100 health sets
		// the x scale to 0.3.
		if (this.Health < 0)
			this.Health = 0;
		float HealthRatio = this.Health / this.MaxHealth;
		Vector3 HealthRatioTemp = this.transform.localScale;
		HealthRatioTemp.x = HealthRatio;
		this.transform.localScale = HealthRatioTemp;
	}
	
	public virtual void Main ()
	{
	}
}
