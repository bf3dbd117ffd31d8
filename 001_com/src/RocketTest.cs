/*
 * On each Fire1 press, spawns a gravity-free copy of the rocket body on a radius-5 circle, moving
 * along +Z at speed; a Timer callback later reverses it at ten times that speed.
 */
using System;
using com.branevia.system;
using UnityEngine;

public class RocketTest : MonoBehaviour
{
    public Rigidbody rocket;
    public float speed;

    void Start()
    {

    }

    void Fire()
    {
        var rand = new System.Random();
        rand.Next(20);
        // Next(20) gives 0 to 19, so the angle runs from 0 to 19 × 2π/100 ≈ 1.19 radians, under a
        // fifth of the circle.
        float deslocamento = (rand.Next(20) * Mathf.PI * 2) / 100;

        Vector3 pos = new Vector3(Mathf.Cos(deslocamento), 0, Mathf.Sin(deslocamento)) * 5;

        Rigidbody newObject = (Rigidbody)Instantiate(rocket, pos, transform.rotation);
        newObject.velocity = new Vector3(0, 0, 1) * speed;
        newObject.useGravity = false;

        Timer.TimedFunction(1, KillSelf, newObject);
    }

    void KillSelf(Rigidbody obj)
    {
        obj.velocity = new Vector3(0,0,-1) * speed * 10;


    }

    void Update()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            Fire();
        }
    }
}
