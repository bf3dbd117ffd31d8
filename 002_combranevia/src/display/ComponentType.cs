/*
 * Holds one public static Type field per Unity component class, each set to typeof of the
 * UnityEngine type with the same name, so code can pass a shared Type object to any API that takes
 * a component Type. The fields are set when the class is first used. They are not readonly, so an
 * assignment from anywhere changes the Type that every later reader gets.
 */
using UnityEngine;
using System;

namespace com.branevia.display
{
    /// <summary>
    /// Inside typeof these names resolve to the UnityEngine types and not to the fields, because C#
    /// looks up a type name among types only. So MonoBehaviour here stores
    /// typeof(UnityEngine.MonoBehaviour).
    /// </summary>
    public class ComponentType
    {
        //Common Components
        public static Type MonoBehaviour = typeof(MonoBehaviour);
        /// <summary>
        /// Each field holds the exact runtime Type, so comparing against it with == matches that
        /// class only and not its subclasses; IsAssignableFrom is needed to match those.
        /// </summary>
        public static Type MeshFilter    = typeof(MeshFilter);
        public static Type TextMesh      = typeof(TextMesh);
        public static Type MeshRenderer  = typeof(MeshRenderer);

        public static Type ParticleEmitter  = typeof(ParticleEmitter);
        public static Type ParticleRenderer = typeof(ParticleRenderer);

        public static Type LineRenderer = typeof(LineRenderer);
        
        public static Type Rigidbody            = typeof(Rigidbody);
        public static Type CharacterController  = typeof(CharacterController);

        public static Type BoxCollider          = typeof(BoxCollider);
        public static Type SphereCollider       = typeof(SphereCollider);
        public static Type CapsuleCollider      = typeof(CapsuleCollider);
        public static Type MeshCollider         = typeof(MeshCollider);
        public static Type RaycastCollider      = typeof(RaycastCollider);
        public static Type WheelCollider        = typeof(WheelCollider);
        public static Type TerrainCollider      = typeof(TerrainCollider);

        public static Type HingeJoint           = typeof(HingeJoint);
        public static Type FixedJoint           = typeof(FixedJoint);
        public static Type SpringJoint          = typeof(SpringJoint);
        public static Type CharacterJoint       = typeof(CharacterJoint);
        public static Type ConfigurableJoint    = typeof(ConfigurableJoint);

        public static Type ConstantForce        = typeof(ConstantForce);

        public static Type AudioListener        = typeof(AudioListener);
        public static Type AudioSource          = typeof(AudioSource);

        //Others
        public static Type Camera               = typeof(Camera);
        public static Type Light                = typeof(Light);
        public static Type Projector            = typeof(Projector);
        public static Type GUIText              = typeof(GUIText);
        public static Type GUITexture           = typeof(GUITexture);
        public static Type Skybox               = typeof(Skybox);
        public static Type GUILayer             = typeof(GUILayer);
        public static Type NetworkView          = typeof(NetworkView);
        public static Type Animation            = typeof(Animation);
    }
}
