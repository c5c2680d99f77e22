/*
 * Runs the end-of-stage results screen. Start finds scene objects by name and hides every label,
 * number and the rank image. UpdateText fills in the numbers and picks a rank texture. Once Clear
 * is true, Update slides the panel in and uses ClearTimer to reveal each element in turn. After
 * three seconds it waits for an action button, then fades to black, lowers the music and loads the
 * how-to-play scene.
 */
using UnityEngine;

public class ResultsScript : MonoBehaviour 
{
	public SoulCounterScript SoulCounter;
	public HitCounterScript HitCounter;
	public PlayerScript Player;
	
	public AudioSource Jukebox;
	
	public UISprite Darkness;
	
	public UIPanel Panel;
	public UILabel CLEAR;
	public UILabel EXP;
	public UILabel SOULS;
	public UILabel MAXCOMBO;
	public UILabel TIME;
	public UILabel NoDamageClear;
	public UILabel FastClear;
	public UILabel Continue;
	
	public UILabel ExpNumber;
	public UILabel SoulsNumber;
	public UILabel MaxComboNumber;
	public UILabel TimeNumber;
	
	public UITexture RankTexture;
	public Texture SRANK;
	public Texture ARANK;
	public Texture BRANK;
	public Texture CRANK;
	
	public int Rank;
	
	public bool FadeOut;
	
	public bool Clear;
	public float ClearTimer;
	
	
	// Use this for Start, or use void Awake() if it needs to initialize FIRST
	public void Start() 
	{
		SoulCounter = (SoulCounterScript)GameObject.Find("SoulCounter").GetComponent(typeof(SoulCounterScript));
		HitCounter = (HitCounterScript)GameObject.Find("HitCounter").GetComponent(typeof(HitCounterScript));
		Player = (PlayerScript)GameObject.Find("Player").GetComponent(typeof(PlayerScript));
		
		Jukebox = (AudioSource)GameObject.Find("Jukebox").GetComponent(typeof(AudioSource));
		
		Darkness = (UISprite)GameObject.Find("Darkness").GetComponent(typeof(UISprite));
		
		Panel.alpha = 0;
		
		Vector3 position = this.transform.localPosition;
		// Starting x offset that Update eases toward 0. The reveal sequence only begins once x
		// drops below 1.
		position.x = 1.333333f;
		this.transform.localPosition = position;
		
		CLEAR.transform.localScale = new Vector3(2, 2, 1);
		SetAlpha(CLEAR, 0);
		RankTexture.transform.localScale = new Vector3(1.4f, 1.4f, 1);
		SetAlpha(RankTexture, 0);
		
		SetAlpha(CLEAR, 0);
		SetAlpha(EXP, 0);
		SetAlpha(SOULS, 0);
		SetAlpha(MAXCOMBO, 0);
		SetAlpha(TIME, 0);
		SetAlpha(NoDamageClear, 0);
		SetAlpha(FastClear, 0);
		SetAlpha(Continue, 0);
		
		SetAlpha(ExpNumber, 0);
		SetAlpha(SoulsNumber, 0);
		SetAlpha(MaxComboNumber, 0);
		SetAlpha(TimeNumber, 0);
	}
	
	
	public void UpdateText() 
	{
		ExpNumber.text = string.Empty + Player.EXP;
		SoulsNumber.text = string.Empty + SoulCounter.Souls;
		TimeNumber.text = Player.ClearTime;
		
		// The max combo is replaced by the current Hits when it is zero or when a running streak
		// is longer, so an unbroken final streak still counts.
		if(HitCounter.MaxCombo == 0 || HitCounter.Hits > HitCounter.MaxCombo)
		{
			HitCounter.MaxCombo = HitCounter.Hits;
		}
		
		MaxComboNumber.text = string.Empty + HitCounter.MaxCombo;
		
		// Each goal met adds one to Rank: no damage, a clear under 60 seconds, and a max combo
		// over 99. For example, no damage and a 120-hit combo at 75 seconds gives Rank 2, so ARANK
		// is shown.
		if(Player.NoDamage)
			Rank += 1;
		
		if(Player.GameTime < 60)
			Rank += 1;
		
		if(HitCounter.MaxCombo > 99)
			Rank += 1;
		
		if(Rank == 0)
			RankTexture.mainTexture = CRANK;
		else if(Rank == 1)
			RankTexture.mainTexture = BRANK;
		else if(Rank == 2)
			RankTexture.mainTexture = ARANK;
		else if(Rank == 3)
			RankTexture.mainTexture = SRANK;
	}
	
	
	public void Update() 
	{
		if(Clear)
		{
			Vector3 position = this.transform.localPosition;
			// Moves x a fraction deltaTime*5 of the remaining way to 0 each frame. At 60 fps that
			// is about 8%, so 1.333 falls below 1 after about four frames.
			position.x = Mathf.Lerp(position.x, 0, Time.deltaTime * 5);
			this.transform.localPosition = position;
			
			if(this.transform.localPosition.x < 1)
			{
				// ClearTimer sets the order of the reveal. In the first second the CLEAR label
				// shrinks from scale 2 to 1 and fades in. Each 0.1-second window up to 2 s makes
				// one label or number opaque; missed bonuses are set to quarter-alpha white
				// instead. From 2 to 3 s the rank image animates, and after that the continue
				// prompt shows.
				ClearTimer += Time.deltaTime;
				
				if(ClearTimer < 1)
				{
					Vector3 clearScale = CLEAR.transform.localScale;
					clearScale.x -= Time.deltaTime;
					clearScale.y -= Time.deltaTime;
					CLEAR.transform.localScale = clearScale;
					SetAlpha(CLEAR, CLEAR.color.a + Time.deltaTime);
					
					if(CLEAR.transform.localScale.x < 1)
					{
						CLEAR.transform.localScale = new Vector3(1, 1, CLEAR.transform.localScale.z);
					}
				}
				else if(ClearTimer < 1.1f)
					SetAlpha(EXP, 1);
				else if(ClearTimer < 1.2f)
					SetAlpha(ExpNumber, 1);
				else if(ClearTimer < 1.3f)
					SetAlpha(SOULS, 1);
				else if(ClearTimer < 1.4f)
					SetAlpha(SoulsNumber, 1);
				else if(ClearTimer < 1.5f)
					SetAlpha(MAXCOMBO, 1);
				else if(ClearTimer < 1.6f)
					SetAlpha(MaxComboNumber, 1);
				else if(ClearTimer < 1.7f)
					SetAlpha(TIME, 1);
				else if(ClearTimer < 1.8f)
					SetAlpha(TimeNumber, 1);
				else if(ClearTimer < 1.9f)
					if(Player.NoDamage)
						SetAlpha(NoDamageClear, 1);
					else
						NoDamageClear.color = new Color(1, 1, 1, 0.25f);
				else if(ClearTimer < 2)
					if(Player.GameTime < 60)
						SetAlpha(FastClear, 1);
					else
						FastClear.color = new Color(1, 1, 1, 0.25f);
				else if(ClearTimer < 3)
				{
					// The rank image shrinks from 1.4 toward 0.7 while fading in. At one unit per
					// second it hits the 0.7 clamp after 0.7 s of this window.
					Vector3 rankScale = RankTexture.transform.localScale;
					rankScale.x -= Time.deltaTime;
					rankScale.y -= Time.deltaTime;
					RankTexture.transform.localScale = rankScale;
					SetAlpha(RankTexture, RankTexture.color.a + Time.deltaTime);
					
					if(RankTexture.transform.localScale.x < 0.7f)
					{
						RankTexture.transform.localScale = new Vector3(0.7f, 0.7f, RankTexture.transform.localScale.z);
					}
				}
				else
				{
					SetAlpha(Continue, 1);
					
					if(Input.GetButtonDown("LightAttack") || 
					Input.GetButtonDown("HeavyAttack") || 
					Input.GetButtonDown("Jump") || 
					Input.GetButtonDown("Dash") ||
					Input.GetButtonDown("Start"))
						FadeOut = true;
				}
			}
			
			// Darkness alpha and music volume both change by one unit per second, so from alpha 0
			// the scene loads about a second after the button press.
			if(FadeOut)
			{
				SetAlpha(Darkness, Darkness.color.a + Time.deltaTime);
				Jukebox.volume -= Time.deltaTime;
				
				if(Darkness.color.a >= 1)
					Application.LoadLevel("How-To-Play Scene");
			}
		}
	}
	
	
	private void SetAlpha(UIWidget widget, float alpha)
	{
		// Color is a struct, so it is copied, changed and assigned back. Only alpha changes.
		Color color = widget.color;
		color.a = alpha;
		widget.color = color;
	}
}
