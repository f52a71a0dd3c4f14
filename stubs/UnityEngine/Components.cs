// Plain stand-in for the Unity engine (not the engine), used because the engine cannot run here:
// camera rays, a box collider, renderers with materials and shaders, an animator and plain assets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The vertical field of view in degrees.
        public float fieldOfView { get; set; } = 60f;

        // A perspective ray from the camera through a screen point (pixels, bottom-left origin).
        // The camera looks along its local +Z with +Y up.
        public Ray ScreenPointToRay( Vector3 position )
        {
            float width = Screen.width;
            float height = Screen.height;
            float tan_half = (float)Math.Tan( fieldOfView * Math.PI / 360.0 );
            float nx = 2f * position.x / width - 1f;
            float ny = 2f * position.y / height - 1f;
            Vector3 local = new Vector3( nx * tan_half * ( width / height ), ny * tan_half, 1f );
            return new Ray( transform.position, transform.rotation * local );
        }
    }

    // -------------------------------------------------------------------------------------------
    public abstract class Collider : Component
    {
        public abstract bool Raycast( Ray ray, out RaycastHit hitInfo, float maxDistance );
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        // The ray goes into the box's own space, where a slab test finds where it enters. A ray
        // that starts inside the box does not hit it, as in the engine.
        public override bool Raycast( Ray ray, out RaycastHit hitInfo, float maxDistance )
        {
            hitInfo = new RaycastHit();
            Transform t = transform;
            Vector3 scale = t.lossyScale;
            if( scale.x == 0f || scale.y == 0f || scale.z == 0f )
                return false;
            Quaternion inverse = Quaternion.Inverse( t.rotation );
            Vector3 origin = Vector3.Unscale( inverse * ( ray.origin - t.position ), scale );
            Vector3 direction = Vector3.Unscale( inverse * ray.direction, scale );
            Vector3 half = new Vector3( Math.Abs( size.x ), Math.Abs( size.y ), Math.Abs( size.z ) ) * 0.5f;
            Vector3 min = center - half;
            Vector3 max = center + half;
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            if( !Slab( origin.x, direction.x, min.x, max.x, ref near, ref far ) ||
                !Slab( origin.y, direction.y, min.y, max.y, ref near, ref far ) ||
                !Slab( origin.z, direction.z, min.z, max.z, ref near, ref far ) )
                return false;
            // The local parameter is the world distance, as the world direction has length one.
            if( far < near || near < 0f || near > maxDistance )
                return false;
            hitInfo.point = ray.GetPoint( near );
            hitInfo.distance = near;
            hitInfo.collider = this;
            return true;
        }

        static bool Slab( float origin, float direction, float min, float max, ref float near, ref float far )
        {
            if( Math.Abs( direction ) < 1e-9f )
                return origin >= min && origin <= max;
            float t1 = ( min - origin ) / direction;
            float t2 = ( max - origin ) / direction;
            near = Math.Max( near, Math.Min( t1, t2 ) );
            far = Math.Min( far, Math.Max( t1, t2 ) );
            return true;
        }
    }

    // -------------------------------------------------------------------------------------------
    public class Renderer : Component
    {
        Material m_Material;

        public Material material
        {
            get
            {
                if( m_Material == null )
                    m_Material = new Material( Shader.Find( "Standard" ) );
                return m_Material;
            }
            set { m_Material = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        Material() : this( (Shader)null ) { }

        public Material( Shader shader )
        {
            this.shader = shader;
            name = "";
        }

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;

        public void SetFloat( string name, float value ) => m_Floats[ name ] = value;

        // The value last set under the name; 0 when none was.
        public float GetFloat( string name )
        {
            float value;
            return m_Floats.TryGetValue( name, out value ) ? value : 0f;
        }

        internal override Object CloneObject()
        {
            Material copy = (Material)base.CloneObject();
            copy.m_Floats = new Dictionary<string, float>( m_Floats );
            return copy;
        }
    }

    public class Shader : Object
    {
        static readonly string[] m_BuiltIn =
        {
            "Standard", "Diffuse", "Unlit/Color", "Unlit/Texture", "Sprites/Default", "UI/Default", "Legacy Shaders/Diffuse",
        };
        static readonly Dictionary<string, Shader> m_Found = new Dictionary<string, Shader>();

        Shader() { }

        // One shader object per built-in name; null for any other name.
        public static Shader Find( string name )
        {
            if( name == null || Array.IndexOf( m_BuiltIn, name ) < 0 )
                return null;
            lock( m_Found )
            {
                Shader shader;
                if( !m_Found.TryGetValue( name, out shader ) )
                {
                    shader = new Shader();
                    shader.name = name;
                    m_Found[ name ] = shader;
                }
                return shader;
            }
        }
    }

    // -------------------------------------------------------------------------------------------
    public class Animator : Behaviour
    {
        public void Play( string stateName ) => currentState = stateName;

        // The state last played; null before any.
        public string currentState { get; private set; }
    }

    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
    }
}
