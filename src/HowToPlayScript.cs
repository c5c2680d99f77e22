/*
 * Fades an instruction panel in over the first second, then pulses the PressX label in and out.
 * Once the label first reaches full opacity, pressing LightAttack starts a fade-out that loads
 * "Demo Scene" at zero alpha.
 */
using UnityEngine;

[System.Serializable]
public class HowToPlayScript : MonoBehaviour
{
	
	public UIPanel Panel;
	public UILabel PressX;
	public float Timer;
	public bool ReadyToStart;
	public bool FadeOut;
	public bool FadeX;

	public virtual void Start() 
	{
		PressX.color = new Color(PressX.color.r, PressX.color.g, PressX.color.b, 0);
		Panel.alpha = 0;
	}
	
	public virtual void Update() 
	{
		Timer += Time.deltaTime;
		
		if (Timer < 1)
			Panel.alpha += Time.deltaTime;
		else
		{
			// Without this check the panel would be reset to 1 each frame and never fade out.
			if (!FadeOut)
				Panel.alpha = 1;
			
			if (!FadeX)
			{
				PressX.color = new Color(PressX.color.r, PressX.color.g, PressX.color.b, (PressX.color.a + Time.deltaTime * 2 ));
				
				if (PressX.color.a >= 1)
				{
					ReadyToStart = true;
					// ReadyToStart is never cleared, so input stays accepted through later pulses.
					FadeX = true;
				}
			}
			else
			{
				PressX.color = new Color(PressX.color.r, PressX.color.g, PressX.color.b, PressX.color.a - Time.deltaTime * 2);
				if (PressX.color.a <= 0)
					FadeX = false;
			}
			
			if (ReadyToStart == true && Input.GetButtonDown("LightAttack"))
				FadeOut = true;
		}
		
		if (FadeOut == true)
		{
			Panel.alpha -= Time.deltaTime;
			if (Panel.alpha <= 0)
				Application.LoadLevel("Demo Scene");
		}
	}
    public static void Main (){
    }
}
