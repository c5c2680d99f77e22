/*
 * Scrolls the main texture of one material slot by adding speedX and speedY per second to running
 * offsets, which are reapplied every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class SM_UVScroller : MonoBehaviour
{
    public int targetMaterialSlot;
    public float speedY = 0.5f;
    public float speedX;
    
    float timeWentX;
    float timeWentY;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        timeWentY += Time.deltaTime * speedY;
        timeWentX += Time.deltaTime * speedX;
        renderer.materials[targetMaterialSlot].SetTextureOffset("_MainTex", new Vector2(timeWentX, timeWentY));
    }
}
