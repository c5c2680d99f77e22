/*
 * Draws a special meter split into up to five bars of 20 units each, and pulses glow sprites on
 * the bars that are full. Start sizes the meter from BarsUnlocked, hides the bars past that count
 * and clears every glow. UpdateBars caps Meter and rescales each unlocked bar to its own 20-unit
 * band. Update only animates glow alpha from Meter and does not redraw the bars, so bar scales
 * change only when UpdateBars runs. RemoveGlows zeroes all five glows, which Update never does.
 */
using System;
using UnityEngine;

[Serializable]
public class SpecialMeterScript : MonoBehaviour
{
    /// <summary>
    /// Start overwrites this with BarsUnlocked times 20, so any inspector value is discarded;
    /// UpdateBars caps Meter at it.
    /// </summary>
    public float MaxMeter;
    public float Meter;

    /// <summary>
    /// Meant to be 1 to 5; any other value makes Start hide nothing and UpdateBars skip every
    /// rescale branch, though its clamping still runs.
    /// </summary>
    public int BarsUnlocked;
    
    public Transform Bar1;
    public Transform Bar2;
    public Transform Bar3;
    public Transform Bar4;
    public Transform Bar5;
    public GameObject Bar1BG;
    public GameObject Bar2BG;
    public GameObject Bar3BG;
    public GameObject Bar4BG;
    public GameObject Bar5BG;

    /// <summary>
    /// One glow sprite per bar; only their alpha is changed here.
    /// </summary>
    public UISprite Bar1Glow;
    public UISprite Bar2Glow;
    public UISprite Bar3Glow;
    public UISprite Bar4Glow;
    public UISprite Bar5Glow;

    /// <summary>
    /// Direction of the glow pulse: false while Glow rises, true while it falls.
    /// </summary>
    public bool Fade;
    /// <summary>
    /// Shared alpha for every glowing bar, swinging between about 0 and 1 at one unit per second.
    /// </summary>
    public float Glow;

    public virtual void Start()
    {
        // Each bar stands for 20 units, e.g. three bars give a MaxMeter of 60.
        MaxMeter = BarsUnlocked * 20;
        Meter = 0;

        // Meter is 0 here, so every unlocked bar is drawn at zero width before the extra bars are
        // hidden.
        UpdateBars();

        // Hides the bars past BarsUnlocked together with their backgrounds; at 5 nothing is
        // hidden.
        if (BarsUnlocked == 1)
        {
            Bar2.active = false;
            Bar2BG.active = false;

            Bar3.active = false;
            Bar3BG.active = false;

            Bar4.active = false;
            Bar4BG.active = false;

            Bar5.active = false;
            Bar5BG.active = false;
        }

        else if (BarsUnlocked == 2)
        {
            Bar3.active = false;
            Bar3BG.active = false;

            Bar4.active = false;
            Bar4BG.active = false;

            Bar5.active = false;
            Bar5BG.active = false;
        }

        else if (BarsUnlocked == 3)
        {
            Bar4.active = false;
            Bar4BG.active = false;

            Bar5.active = false;
            Bar5BG.active = false;
        }

        else if (BarsUnlocked == 4)
        {
            Bar5.active = false;
            Bar5BG.active = false;
        }

        // All five glows start invisible, including those on hidden bars.
        Color glow1 = Bar1Glow.color;
        glow1.a = 0;
        Bar1Glow.color = glow1;
        
        Color glow2 = Bar2Glow.color;
        glow2.a = 0;
        Bar2Glow.color = glow2;
        
        Color glow3 = Bar3Glow.color;
        glow3.a = 0;
        Bar3Glow.color = glow3;
        
        Color glow4 = Bar4Glow.color;
        glow4.a = 0;
        Bar4Glow.color = glow4;
        
        Color glow5 = Bar5Glow.color;
        glow5.a = 0;
        Bar5Glow.color = glow5;
    }

    public virtual void Update()
    {
        // Glow pulses only once the first bar is full (Meter over 20) and more than one bar
        // exists, so a single-bar meter never glows.
        if (BarsUnlocked > 1 && Meter > 20)
        {
            // Glow can overshoot 1, or drop below 0, by up to one frame's deltaTime before the
            // direction flips.
            if (Fade == false)
            {
                Glow += Time.deltaTime;
                if (Glow > 1)
                {
                    Fade = true;
                }
            }

            else
            {
                Glow -= Time.deltaTime;
                if (Glow < 0)
                {
                    Fade = false;
                }
            }

            // Bar 1 always glows in this block, since a Meter over 20 means it is full.
            Color glow1 = Bar1Glow.color;
            glow1.a = Glow;
            Bar1Glow.color = glow1;

            // The tiers match full bars: over 40 adds bar 2, over 60 bar 3, over 80 bar 4, and bar
            // 5 joins only at exactly 100, the value UpdateBars caps Meter to when five bars give
            // MaxMeter 100. Bars outside the current tier keep whatever alpha they last had.
            if (Meter == 100)
            {
                Color glow5 = Bar5Glow.color;
                glow5.a = Glow;
                Bar5Glow.color = glow5;
                
                Color glow4 = Bar4Glow.color;
                glow4.a = Glow;
                Bar4Glow.color = glow4;
                
                Color glow3 = Bar3Glow.color;
                glow3.a = Glow;
                Bar3Glow.color = glow3;
                
                Color glow2 = Bar2Glow.color;
                glow2.a = Glow;
                Bar2Glow.color = glow2;
            }

            else if (Meter > 80)
            {
                Color glow4 = Bar4Glow.color;
                glow4.a = Glow;
                Bar4Glow.color = glow4;
                
                Color glow3 = Bar3Glow.color;
                glow3.a = Glow;
                Bar3Glow.color = glow3;
                
                Color glow2 = Bar2Glow.color;
                glow2.a = Glow;
                Bar2Glow.color = glow2;
            }

            else if (Meter > 60)
            {
                Color glow3 = Bar3Glow.color;
                glow3.a = Glow;
                Bar3Glow.color = glow3;
                
                Color glow2 = Bar2Glow.color;
                glow2.a = Glow;
                Bar2Glow.color = glow2;
            }

            else if (Meter > 40)
            {
                Color glow2 = Bar2Glow.color;
                glow2.a = Glow;
                Bar2Glow.color = glow2;
            }
        }
    }

    /// <summary>
    /// Sets every glow alpha to 0; apart from Start, this is the only method that clears a glow
    /// after Meter falls.
    /// </summary>
    public virtual void RemoveGlows()
    {
        Color glow1 = Bar1Glow.color;
        glow1.a = 0;
        Bar1Glow.color = glow1;
        
        Color glow2 = Bar2Glow.color;
        glow2.a = 0;
        Bar2Glow.color = glow2;
        
        Color glow3 = Bar3Glow.color;
        glow3.a = 0;
        Bar3Glow.color = glow3;
        
        Color glow4 = Bar4Glow.color;
        glow4.a = 0;
        Bar4Glow.color = glow4;
        
        Color glow5 = Bar5Glow.color;
        glow5.a = 0;
        Bar5Glow.color = glow5;
    }

    public virtual void UpdateBars()
    {
        // The cap is written back into Meter itself, which is what lets Update's Meter == 100 test
        // match when there are five bars.
        if (Meter > MaxMeter)
        {
            Meter = MaxMeter;
        }

        // Every divisor works out to 20 (MaxMeter minus 20 for each bar past the first), so bar k
        // fills while Meter runs from 20(k-1) to 20k; e.g. three bars and Meter 50 give 2.5, 1.5
        // and 0.5 before clamping.
        if (BarsUnlocked == 1)
        {
            Vector3 scale1 = Bar1.localScale;
            scale1.x = Meter / MaxMeter;
            Bar1.localScale = scale1;
        }

        else if (BarsUnlocked == 2)
        {
            Vector3 scale1 = Bar1.localScale;
            scale1.x = Meter / (MaxMeter - 20);
            Bar1.localScale = scale1;
            
            Vector3 scale2 = Bar2.localScale;
            scale2.x = (Meter - 20) / (MaxMeter - 20);
            Bar2.localScale = scale2;
        }

        else if (BarsUnlocked == 3)
        {
            Vector3 scale1 = Bar1.localScale;
            scale1.x = Meter / (MaxMeter - 40);
            Bar1.localScale = scale1;
            
            Vector3 scale2 = Bar2.localScale;
            scale2.x = (Meter - 20) / (MaxMeter - 40);
            Bar2.localScale = scale2;
            
            Vector3 scale3 = Bar3.localScale;
            scale3.x = (Meter - 40) / (MaxMeter - 40);
            Bar3.localScale = scale3;
        }

        else if (BarsUnlocked == 4)
        {
            Vector3 scale1 = Bar1.localScale;
            scale1.x = Meter / (MaxMeter - 60);
            Bar1.localScale = scale1;
            
            Vector3 scale2 = Bar2.localScale;
            scale2.x = (Meter - 20) / (MaxMeter - 60);
            Bar2.localScale = scale2;
            
            Vector3 scale3 = Bar3.localScale;
            scale3.x = (Meter - 40) / (MaxMeter - 60);
            Bar3.localScale = scale3;
            
            Vector3 scale4 = Bar4.localScale;
            scale4.x = (Meter - 60) / (MaxMeter - 60);
            Bar4.localScale = scale4;
        }

        else if (BarsUnlocked == 5)
        {
            Vector3 scale1 = Bar1.localScale;
            scale1.x = Meter / (MaxMeter - 80);
            Bar1.localScale = scale1;
            
            Vector3 scale2 = Bar2.localScale;
            scale2.x = (Meter - 20) / (MaxMeter - 80);
            Bar2.localScale = scale2;
            
            Vector3 scale3 = Bar3.localScale;
            scale3.x = (Meter - 40) / (MaxMeter - 80);
            Bar3.localScale = scale3;
            
            Vector3 scale4 = Bar4.localScale;
            scale4.x = (Meter - 60) / (MaxMeter - 80);
            Bar4.localScale = scale4;
            
            Vector3 scale5 = Bar5.localScale;
            scale5.x = (Meter - 80) / (MaxMeter - 80);
            Bar5.localScale = scale5;
        }

        // Clamps each fraction into 0..1, turning the example above into 1, 1 and 0.5; bars beyond
        // BarsUnlocked are not rescaled but still pass through these checks.
        if (Bar1.localScale.x > 1)
        {
            Vector3 clamped = Bar1.localScale;
            clamped.x = 1;
            Bar1.localScale = clamped;
        }

        if (Bar2.localScale.x > 1)
        {
            Vector3 clamped = Bar2.localScale;
            clamped.x = 1;
            Bar2.localScale = clamped;
        }

        if (Bar3.localScale.x > 1)
        {
            Vector3 clamped = Bar3.localScale;
            clamped.x = 1;
            Bar3.localScale = clamped;
        }

        if (Bar4.localScale.x > 1)
        {
            Vector3 clamped = Bar4.localScale;
            clamped.x = 1;
            Bar4.localScale = clamped;
        }

        if (Bar5.localScale.x > 1)
        {
            Vector3 clamped = Bar5.localScale;
            clamped.x = 1;
            Bar5.localScale = clamped;
        }

        // Negative fractions come from bands the meter has not reached, e.g. Meter 10 gives bar 2
        // (10 - 20) / 20 = -0.5, drawn as 0.
        if (Bar1.localScale.x < 0)
        {
            Vector3 clamped = Bar1.localScale;
            clamped.x = 0;
            Bar1.localScale = clamped;
        }

        if (Bar2.localScale.x < 0)
        {
            Vector3 clamped = Bar2.localScale;
            clamped.x = 0;
            Bar2.localScale = clamped;
        }

        if (Bar3.localScale.x < 0)
        {
            Vector3 clamped = Bar3.localScale;
            clamped.x = 0;
            Bar3.localScale = clamped;
        }

        if (Bar4.localScale.x < 0)
        {
            Vector3 clamped = Bar4.localScale;
            clamped.x = 0;
            Bar4.localScale = clamped;
        }

        if (Bar5.localScale.x < 0)
        {
            Vector3 clamped = Bar5.localScale;
            clamped.x = 0;
            Bar5.localScale = clamped;
        }
    }
}
