/*
 * At start, plays one clip picked at random from animList with a random playback speed between
 * minSpeed and maxSpeed.
 */
using System;
using UnityEngine;

[Serializable]
public class SM_animRandomizer : MonoBehaviour
{
    public AnimationClip[] animList;
    public AnimationClip actualAnim;
    public float minSpeed = 0.7f;
    public float maxSpeed = 1.5f;

    public virtual void Start()
    {
        // The integer Range excludes its maximum, so the index runs from 0 to Length - 1.
        actualAnim = animList[UnityEngine.Random.Range(0, animList.Length)];
        animation.Play(actualAnim.name);
        animation[actualAnim.name].speed = UnityEngine.Random.Range(minSpeed, maxSpeed);
    }
}
