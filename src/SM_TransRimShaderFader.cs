/*
 * Lowers the material's _AllPower from startStr at speed times startStr per second; the defaults
 * give 6 per second, reaching zero after a third of a second.
 */
using System;
using UnityEngine;

[Serializable]
public class SM_TransRimShaderFader : MonoBehaviour
{
    public float startStr = 2f;
    public float speed = 3f;
    float timeGoes;
    float currStr;

    public virtual void Update()
    {
        timeGoes += Time.deltaTime * speed * startStr;
        currStr = startStr - timeGoes;
        renderer.material.SetFloat("_AllPower", currStr);
    }
}
