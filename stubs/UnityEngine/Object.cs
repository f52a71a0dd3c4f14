// Plain stand-in for the Unity engine (not the engine), used because the engine cannot run here:
// the base object with its engine-style null test, components, behaviours and scriptable objects.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        static int m_NextInstanceId;
        internal static readonly HashSet<Object> m_KeptOnLoad = new HashSet<Object>();

        int m_InstanceId;
        string m_Name;
        internal bool m_Destroyed;

        public Object()
        {
            m_InstanceId = Interlocked.Increment( ref m_NextInstanceId );
        }

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        public int GetInstanceID() => m_InstanceId;

        // A shallow copy with its own instance id.
        internal virtual Object CloneObject()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_InstanceId = Interlocked.Increment( ref m_NextInstanceId );
            copy.m_Destroyed = false;
            return copy;
        }

        // -------
        public static void Destroy( Object obj )
        {
            if( obj == null )
                return;
            // Destruction happens at once here: the object compares equal to null, and a behaviour
            // gets OnDisable and OnDestroy during the call itself, whereas Unity defers
            // destruction to the end of the current frame.
            if( obj is GameObject )
                ( (GameObject)obj ).DestroyObject();
            else if( obj is Component )
                ( (Component)obj ).DestroyComponent();
            else
                obj.m_Destroyed = true;
        }

        public static Object Instantiate( Object original ) => Copy( original, false, Vector3.zero, Quaternion.identity );

        public static Object Instantiate( Object original, Vector3 position, Quaternion rotation ) => Copy( original, true, position, rotation );

        static Object Copy( Object original, bool place, Vector3 position, Quaternion rotation )
        {
            if( original == null )
                throw new ArgumentException( "The Object you want to instantiate is null." );
            if( original is GameObject )
                return GameObject.CloneTree( (GameObject)original, place, position, rotation );
            if( original is Component )
            {
                // As the engine does: the component's whole object is copied.
                Component component = (Component)original;
                int index = component.gameObject.m_Components.IndexOf( component );
                GameObject copy = GameObject.CloneTree( component.gameObject, place, position, rotation );
                return copy.m_Components[ index ];
            }
            return original.CloneObject();
        }

        public static void DontDestroyOnLoad( Object target )
        {
            if( target != null )
                m_KeptOnLoad.Add( target );
        }

        // -------
        // As in the engine, a destroyed object compares equal to null.
        static bool IsNull( Object obj ) => ReferenceEquals( obj, null ) || obj.m_Destroyed;

        public static bool operator ==( Object a, Object b )
        {
            bool a_null = IsNull( a );
            bool b_null = IsNull( b );
            if( a_null || b_null )
                return a_null && b_null;
            return ReferenceEquals( a, b );
        }

        public static bool operator !=( Object a, Object b ) => !( a == b );

        public static implicit operator bool( Object obj ) => !IsNull( obj );

        public override bool Equals( object other )
        {
            if( other == null )
                return IsNull( this );
            Object obj = other as Object;
            return !ReferenceEquals( obj, null ) && this == obj;
        }

        public override int GetHashCode() => m_InstanceId;

        public override string ToString() => ( name ?? "" ) + " (" + GetType().FullName + ")";
    }

    // -------------------------------------------------------------------------------------------
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;

        public Transform transform => ReferenceEquals( m_GameObject, null ) ? null : m_GameObject.transform;

        // A component's name is its object's name.
        public override string name
        {
            get { return ReferenceEquals( m_GameObject, null ) ? null : m_GameObject.name; }
            set
            {
                if( !ReferenceEquals( m_GameObject, null ) )
                    m_GameObject.name = value;
            }
        }

        public T GetComponent<T>() => ReferenceEquals( m_GameObject, null ) ? default( T ) : m_GameObject.GetComponent<T>();

        /// <summary>
        /// Asked to destroy a Transform, this stub returns without a word, whereas Unity logs an
        /// error telling the caller to destroy the game object instead.
        /// </summary>
        internal void DestroyComponent()
        {
            // The engine never removes the transform on its own.
            if( this is Transform || ReferenceEquals( m_GameObject, null ) )
                return;
            MonoBehaviour behaviour = this as MonoBehaviour;
            if( behaviour != null )
            {
                if( behaviour.enabled && m_GameObject.activeInHierarchy )
                    EngineHost.CallScript( behaviour, "OnDisable" );
                EngineHost.CallScript( behaviour, "OnDestroy" );
            }
            m_GameObject.m_Components.Remove( this );
            m_Destroyed = true;
        }
    }

    // -------------------------------------------------------------------------------------------
    public class Behaviour : Component
    {
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if( m_Enabled == value )
                    return;
                m_Enabled = value;
                MonoBehaviour behaviour = this as MonoBehaviour;
                if( behaviour != null && !m_Destroyed && !ReferenceEquals( m_GameObject, null ) && m_GameObject.activeInHierarchy )
                    EngineHost.CallScript( behaviour, value ? "OnEnable" : "OnDisable" );
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;
    }

    public class ScriptableObject : Object
    {
        public ScriptableObject() { }
    }
}
