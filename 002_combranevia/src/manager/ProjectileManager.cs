/*
 * Keeps a static list of projectiles and steps each one by Time.fixedDeltaTime whenever
 * FixedUpdate is called. The class is not a component, so other code must call FixedUpdate each
 * physics step. Add creates the list on first use, while Remove, RemoveAll and FixedUpdate do
 * nothing before that, and FixedUpdate removes nothing itself. The five-argument Create solves for
 * a launch velocity that carries a projectile from one point to another under gravity.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.branevia.system.collections.generic;
using com.branevia.physics;

namespace com.branevia.manager
{
    public class ProjectileManager 
    {
        private static bool hasInitialized = false;
        private static XList<Projectile> projectiles;
        public static int runningProjectiles = 0;

        public static void Add(Projectile p) 
        {
            if(projectiles == null)
                Initialize();

            projectiles.Add(p);
        }

        public static void Remove(Projectile p) 
        {
            if(projectiles == null) 
                return;

            projectiles.Remove(p);
        }

        public static void RemoveAll()
        {
            if(projectiles == null) 
                return;

            projectiles.Clear();
        }

        public static void Initialize()
        {
            if(hasInitialized)
                return;

            hasInitialized = true;
            projectiles = new XList<Projectile>();
        }

        public static void FixedUpdate()
        {
            if(projectiles == null)
                return;

            float dt = Time.fixedDeltaTime;
            // The loop bound is read once, before any projectile updates, and is also published as
            // runningProjectiles.
            runningProjectiles = projectiles.Count;

            if(runningProjectiles <= 0)
                return;

            for(int i = 0; i < runningProjectiles; i++)
                projectiles[i].Update(dt);
        }

        public static void Create(IProjectileTarget p_target, Vector3 p_startPos)
        {
            Add(new Projectile(p_target, p_startPos));
        }

        public static void Create(IProjectileTarget p_target, Vector3 p_startPos, Vector3 p_startSpeed)
        {
            Add(new Projectile(p_target, p_startPos, p_startSpeed));
        }

        public static void Create(IProjectileTarget p_target, Vector3 p_startPos, Vector3 p_startSpeed, Vector3 p_externalForce)
        {
            Add(new Projectile(p_target, p_startPos, p_startSpeed, p_externalForce));
        }

        public static void Create(IProjectileTarget p_target, Vector3 p_start, Vector3 p_final, float p_angle, float p_gravity)
        {            
            // v runs from start to target: its full length is distance, its rise is deltaY, and
            // once y is zeroed its horizontal run is deltaX. fromAngle is the elevation of the
            // straight line to the target, and p_angle, in radians, is added to half of it.
            Vector3 v      = p_final - p_start;
            float distance = v.magnitude;
            float deltaY   = v.y;
                  v.y      = 0;

            float deltaX   = v.magnitude;
            float fromAngle= Mathf.Atan(deltaY/deltaX);
            float angle    = p_angle + fromAngle*0.5f;

            float cosSinTerm = Mathf.Cos(angle)*Mathf.Sin(angle - fromAngle);
            // For a level target fromAngle is 0 and this is the range formula: distance 20,
            // gravity 10 and p_angle π/4 give cosSinTerm 0.5 and speed √200 ≈ 14.14.
            float speed    = Mathf.Sqrt(distance*p_gravity*Mathf.Cos(fromAngle)*Mathf.Cos(fromAngle)*0.5f/cosSinTerm);

            // The angle does not clear the line to the target, so launch straight up at √(2gΔy)
            // instead, which reaches the target's height at the top of the arc. The horizontal
            // speed spreads deltaX over that rise time jumpspeed/g: Δy 5, g 10 and deltaX 8 give
            // jumpspeed 10, 1 s and 8 horizontally.
            if(cosSinTerm <= 0)
            {
                deltaY         = p_final.y-p_start.y;
                float jumpspeed = Mathf.Sqrt( 2*p_gravity*deltaY );
                   v.Normalize();
                   v *= deltaX/(jumpspeed/p_gravity);
                   v.y = jumpspeed;
    
                Add(new Projectile(p_target, p_start, v));
                return;
            }

            // v still has y 0, so normalizing it leaves the horizontal direction. In the example
            // above both parts come out 10, which flies for 2 s and covers 20.
            v.Normalize();
            v *= Mathf.Cos(angle)*speed;
            v.y = Mathf.Sin(angle)*speed; 

            Add(new Projectile(p_target, p_start, v));

            return;
        }
    }
}
