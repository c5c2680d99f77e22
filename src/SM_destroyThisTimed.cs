/*
 * Schedules its own game object for destruction destroyTime seconds after Start runs.
 */
using System;
using UnityEngine;

[Serializable]
public class SM_destroyThisTimed : MonoBehaviour
{
    public float destroyTime = 5f;

    public virtual void Start() => GameObject.Destroy(gameObject, destroyTime);

    public virtual void Update()
    {
    }
}
