/*
 * Runs a five-second special move on a timer. It starts with a short pose, then four seconds in
 * which the hitbox is live and the character can be steered, then a wind-down that hands control
 * back to Player. Every frame it also zeroes the rigidbody velocity and keeps the position inside
 * Player's x and z limits.
 */
using System;
using UnityEngine;

[Serializable]
public class SpecialScript : MonoBehaviour
{
    public PlayerScript Player;
    public Collider PlayerCollider;
    public Collider SpecialHitbox;
    public GameObject Character;
    public GameObject Scythe;
    public Transform MainCamera;
    
    public float MovementSpeed;
    public float Timer;

    public virtual void Start()
    {
        // jumpLegs plays on layer 1 with weight 0, so it shows only once the pose phase raises its
        // weight for an airborne character.
        Character.animation.Play("jumpLegs");
        Character.animation["jumpLegs"].layer = 1;
        Character.animation["jumpLegs"].weight = 0;
    }

    public virtual void Update()
    {
        Timer += Time.deltaTime;

        // Timer above 5 is tested first, so the later branches cover 0.5 to 5 s and the first 0.5
        // s in turn.
        if (Timer > 5)
        {
            Vector3 scythePosition = Scythe.transform.localPosition;
            scythePosition.y = -0.06295667f;
            Scythe.transform.localPosition = scythePosition;
            // Start does not rerun when the component is re-enabled, so zeroing Timer here makes
            // the next use begin at the pose phase.
            Timer = 0;
            Player.enabled = true;
            enabled = false;
        }

        else if (Timer > 0.5f)
        {
            Character.animation.CrossFade("special");

            // The hitbox is switched on every frame of this branch; from 4.5 s it is switched off
            // again in the same frame.
            SpecialHitbox.enabled = true;
            SpecialHitbox.transform.localPosition = new Vector3(0, 0, 0);

            if (Timer > 4.5f)
            {
                Vector3 scythePosition = Scythe.transform.localPosition;
                scythePosition.y = Mathf.Lerp(Scythe.transform.localPosition.y, -0.06295667f, Time.deltaTime * 10);
                Scythe.transform.localPosition = scythePosition;
                SpecialHitbox.enabled = false;
            }

            else
            {
                Vector3 scythePosition = Scythe.transform.localPosition;
                scythePosition.y = -0.8f;
                Scythe.transform.localPosition = scythePosition;

                // Raw axes move x and z separately, so a diagonal input travels about 1.41 times
                // MovementSpeed per second.
                float v = Input.GetAxisRaw("Vertical");
                float h = Input.GetAxisRaw("Horizontal");

                Vector3 movedX = transform.position;
                movedX.x += Time.deltaTime * MovementSpeed * h;
                transform.position = movedX;
                
                Vector3 movedZ = transform.position;
                movedZ.z += Time.deltaTime * MovementSpeed * v;
                transform.position = movedZ;
            }
        }

        else
        {
            Vector3 scythePosition = Scythe.transform.localPosition;
            scythePosition.y = Mathf.Lerp(Scythe.transform.localPosition.y, -0.8f, Time.deltaTime * 5);
            Scythe.transform.localPosition = scythePosition;

            Character.animation.CrossFade("specialPose");

            // Only a character above y 0 gets the jumpLegs overlay.
            if (transform.position.y > 0)
            {
                Character.animation["jumpLegs"].weight = 1;
            }
        }

        // Zeroing the velocity every frame leaves all motion to the direct position writes.
        rigidbody.velocity = new Vector3(0, 0, 0);

        // The clamps run after movement, so steering stays inside Player's limits; x and z are
        // clamped independently.
        if (transform.position.x > Player.RightLimit)
        {
            Vector3 limited = transform.position;
            limited.x = Player.RightLimit;
            transform.position = limited;
        }

        else if (transform.position.x < Player.LeftLimit)
        {
            Vector3 limited = transform.position;
            limited.x = Player.LeftLimit;
            transform.position = limited;
        }

        if (transform.position.z > Player.BackgroundLimit)
        {
            Vector3 limited = transform.position;
            limited.z = Player.BackgroundLimit;
            transform.position = limited;
        }

        else if (transform.position.z < Player.ForegroundLimit)
        {
            Vector3 limited = transform.position;
            limited.z = Player.ForegroundLimit;
            transform.position = limited;
        }
    }
}
