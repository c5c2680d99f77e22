using System;
using UnityEngine;

[Serializable]
public class SM_TransRimShaderFader : MonoBehaviour
{
    public float startStr;
    public float speed;
    float timeGoes;
    float currStr;
    
    public SM_TransRimShaderFader()
    {
        startStr = 2f;
        speed = 3f;
    }

    public virtual void Update()
    {
        // Strength falls by speed * startStr per second and reaches 0 after 1/speed seconds. With
        // the defaults that is 2 down to 0 in a third of a second, and it keeps falling after
        // that.
        timeGoes += Time.deltaTime * speed * startStr;
        currStr = startStr - timeGoes;
        renderer.material.SetFloat("_AllPower", currStr);
    }
}
