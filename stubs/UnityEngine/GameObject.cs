// Plain stand-in for the Unity engine (not the engine), used because the engine cannot run here:
// scene objects with their components, and the transform hierarchy with its world pose.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        readonly Transform m_Transform;
        bool m_ActiveSelf = true;
        bool m_Dying;

        public GameObject() : this( "New Game Object" ) { }

        public GameObject( string name ) : this( name, true ) { }

        // An object outside the scene (a prefab asset) gets no frame steps.
        internal GameObject( string name, bool in_scene )
        {
            this.name = name;
            m_Transform = new Transform();
            Attach( m_Transform );
            if( in_scene )
                EngineHost.m_Scene.Add( this );
        }

        public Transform transform => m_Transform;
        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = m_Transform.parent;
                return m_ActiveSelf && !m_Destroyed && ( ReferenceEquals( parent, null ) || parent.gameObject.activeInHierarchy );
            }
        }

        public void SetActive( bool value )
        {
            if( m_ActiveSelf != value )
                ChangeHierarchy( this, () => m_ActiveSelf = value );
        }

        // The object's scripts, as a list taken now.
        internal MonoBehaviour[] Scripts => m_Components.OfType<MonoBehaviour>().ToArray();

        // -------
        public T GetComponent<T>() => m_Components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        // Self first, then the children depth first; objects that are not active are skipped.
        public T[] GetComponentsInChildren<T>()
        {
            return Collect( this ).Where( obj => obj.activeInHierarchy ).SelectMany( obj => obj.m_Components ).OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach( component );
            if( component is MonoBehaviour )
                Wake( component as MonoBehaviour );
            return component;
        }

        void Attach( Component component )
        {
            component.m_GameObject = this;
            m_Components.Add( component );
        }

        // Awake, then OnEnable when the script is enabled on an active object.
        static void Wake( MonoBehaviour behaviour )
        {
            // Awake runs here even when the object is inactive, unlike Unity, which holds Awake
            // back until the object is first activated. This covers AddComponent and CloneTree
            // alike, and activating the object later brings only OnEnable.
            EngineHost.CallScript( behaviour, "Awake" );
            if( !behaviour.m_Destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy )
                EngineHost.CallScript( behaviour, "OnEnable" );
        }

        // -------
        // The object and all below it, depth first, self first.
        internal static List<GameObject> Collect( GameObject obj, List<GameObject> into = null )
        {
            into = into ?? new List<GameObject>();
            into.Add( obj );
            for( int i = 0; i < obj.m_Transform.childCount; ++i )
                Collect( obj.m_Transform.GetChild( i ).gameObject, into );
            return into;
        }

        // Runs a change, then tells the scripts of each object below whose active state it turned.
        internal static void ChangeHierarchy( GameObject root, Action change )
        {
            List<GameObject> objects = Collect( root );
            bool[] was_active = objects.Select( obj => obj.activeInHierarchy ).ToArray();
            change();
            for( int i = 0; i < objects.Count; ++i )
            {
                bool is_active = objects[ i ].activeInHierarchy;
                if( is_active == was_active[ i ] )
                    continue;
                foreach( MonoBehaviour behaviour in objects[ i ].Scripts )
                {
                    if( behaviour.enabled && !behaviour.m_Destroyed )
                        EngineHost.CallScript( behaviour, is_active ? "OnEnable" : "OnDisable" );
                }
            }
        }

        // Scripts get OnDisable (when they were live) and OnDestroy, the children likewise.
        internal void DestroyObject()
        {
            if( m_Destroyed || m_Dying )
                return;
            DestroyTree( activeInHierarchy );
            m_Transform.SetParentRaw( null );
        }

        void DestroyTree( bool was_active )
        {
            m_Dying = true;
            foreach( MonoBehaviour behaviour in Scripts )
            {
                if( was_active && behaviour.enabled )
                    EngineHost.CallScript( behaviour, "OnDisable" );
                // OnDestroy is called on every script, even on an object that was never active,
                // unlike Unity, which calls it only on objects that were active before.
                EngineHost.CallScript( behaviour, "OnDestroy" );
            }
            for( int i = 0; i < m_Transform.childCount; ++i )
            {
                GameObject child = m_Transform.GetChild( i ).gameObject;
                child.DestroyTree( was_active && child.m_ActiveSelf );
            }
            foreach( Component component in m_Components )
                component.m_Destroyed = true;
            m_Destroyed = true;
            EngineHost.m_Scene.Remove( this );
        }

        // Copies an object and all below it into the scene, then wakes the copies' scripts.
        internal static GameObject CloneTree( GameObject original, bool place, Vector3 position, Quaternion rotation )
        {
            GameObject copy = CopyTree( original, null, original.name + "(Clone)" );
            if( place )
            {
                copy.m_Transform.position = position;
                copy.m_Transform.rotation = rotation;
            }
            foreach( GameObject obj in Collect( copy ) )
            {
                foreach( MonoBehaviour behaviour in obj.Scripts )
                    Wake( behaviour );
            }
            return copy;
        }

        static GameObject CopyTree( GameObject original, Transform parent, string name )
        {
            GameObject copy = new GameObject( name, true );
            copy.m_ActiveSelf = original.m_ActiveSelf;
            Transform from = original.m_Transform;
            copy.m_Transform.localPosition = from.localPosition;
            copy.m_Transform.localRotation = from.localRotation;
            copy.m_Transform.localScale = from.localScale;
            copy.m_Transform.SetParentRaw( parent );
            foreach( Component component in original.m_Components )
            {
                if( component is Transform )
                    continue;
                Component component_copy = (Component)component.CloneObject();
                if( component_copy is MonoBehaviour )
                    ( (MonoBehaviour)component_copy ).m_Started = false;
                copy.Attach( component_copy );
            }
            for( int i = 0; i < from.childCount; ++i )
                CopyTree( from.GetChild( i ).gameObject, copy.m_Transform, from.GetChild( i ).name );
            return copy;
        }
    }

    // -------------------------------------------------------------------------------------------
    public class Transform : Component
    {
        Transform m_Parent;
        readonly List<Transform> m_Children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get; set; } = Vector3.zero;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        // The product of the scales down to here (the engine's lossy scale, without skew).
        internal Vector3 lossyScale => m_Parent == null ? localScale : Vector3.Scale( m_Parent.lossyScale, localScale );

        // World = parent's world position + parent's world rotation * (parent's scale * local).
        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.position + m_Parent.rotation * Vector3.Scale( m_Parent.lossyScale, localPosition ); }
            set { localPosition = m_Parent == null ? value : Vector3.Unscale( Quaternion.Inverse( m_Parent.rotation ) * ( value - m_Parent.position ), m_Parent.lossyScale ); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse( m_Parent.rotation ) * value; }
        }

        public Transform parent { get { return m_Parent; } set { SetParent( value, true ); } }

        public void SetParent( Transform parent, bool worldPositionStays )
        {
            if( ReferenceEquals( parent, m_Parent ) )
                return;
            for( Transform above = parent; !ReferenceEquals( above, null ); above = above.m_Parent )
            {
                if( ReferenceEquals( above, this ) )
                    return; // would make a loop
            }
            Vector3 world_position = position;
            Quaternion world_rotation = rotation;
            GameObject.ChangeHierarchy( gameObject, () => SetParentRaw( parent ) );
            if( worldPositionStays )
            {
                position = world_position;
                rotation = world_rotation;
            }
        }

        // Moves in the hierarchy only; the local values stay.
        internal void SetParentRaw( Transform parent )
        {
            if( !ReferenceEquals( m_Parent, null ) )
                m_Parent.m_Children.Remove( this );
            m_Parent = parent;
            if( !ReferenceEquals( parent, null ) )
                parent.m_Children.Add( this );
        }

        public int childCount => m_Children.Count;

        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list, where Unity
        /// throws a UnityException.
        /// </summary>
        public Transform GetChild( int index ) => m_Children[ index ];

        // A direct child by name, or a path "a/b" walked child by child.
        public Transform FindChild( string name )
        {
            Transform current = this;
            foreach( string part in name.Split( '/' ) )
            {
                Transform next = null;
                foreach( Transform child in current.m_Children )
                {
                    if( child.name == part )
                    {
                        next = child;
                        break;
                    }
                }
                if( next == null )
                    return null;
                current = next;
            }
            return current;
        }
    }
}
