// Plain stand-in for the Unity engine (not the engine), used because the engine cannot run here:
// the host plays the engine's part. It holds the scene, steps frames and the GUI, feeds input in,
// calls the scripts' lifecycle methods by name and quits.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        // What a GUI call drew.
        public class Drawing
        {
            public string kind; // "Box", "Label" or "Button"
            public Rect rect;
            public string text;
            public Color color;
        }

        internal static readonly List<GameObject> m_Scene = new List<GameObject>();
        internal static readonly List<AsyncOperation> m_PendingLoads = new List<AsyncOperation>();

        static readonly HashSet<int> m_QueuedPresses = new HashSet<int>();
        static readonly HashSet<int> m_QueuedReleases = new HashSet<int>();
        static readonly HashSet<int> m_ReleasedThisFrame = new HashSet<int>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> m_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static List<string> m_ResourceFolders = new List<string> { Path.Combine( Directory.GetCurrentDirectory(), "Resources" ) };

        // Where Resources.Load looks, in order.
        public static List<string> ResourceFolders
        {
            get { return m_ResourceFolders; }
            set { m_ResourceFolders = value ?? new List<string>(); }
        }

        // What the last GUI step drew.
        public static List<Drawing> Drawn { get; } = new List<Drawing>();

        // -------
        public static void SetMousePosition( Vector3 p ) => Input.mousePosition = p;

        // Presses and releases take effect in the next Step.
        public static void PressMouseButton( int button ) => m_QueuedPresses.Add( button );
        public static void ReleaseMouseButton( int button ) => m_QueuedReleases.Add( button );

        public static void SetScreenSize( int width, int height )
        {
            Screen.width = width;
            Screen.height = height;
        }

        // -------
        // One frame: time and input move on, scene loads complete, then Start (once) and Update.
        public static void Step( float deltaTime = 1f / 60f )
        {
            Time.deltaTime = deltaTime;
            Time.frameCount++;
            Input.m_PressedThisFrame.Clear();
            Input.m_PressedThisFrame.UnionWith( m_QueuedPresses );
            m_QueuedPresses.Clear();
            m_ReleasedThisFrame.Clear();
            m_ReleasedThisFrame.UnionWith( m_QueuedReleases );
            m_QueuedReleases.Clear();
            foreach( AsyncOperation operation in m_PendingLoads )
                operation.isDone = true;
            m_PendingLoads.Clear();

            List<MonoBehaviour> scripts = LiveScripts();
            foreach( MonoBehaviour script in scripts )
            {
                if( IsLive( script ) && !script.m_Started )
                {
                    script.m_Started = true;
                    CallScript( script, "Start" );
                }
            }
            foreach( MonoBehaviour script in scripts )
            {
                if( IsLive( script ) && script.m_Started )
                    CallScript( script, "Update" );
            }
        }

        // The GUI pass of a frame: one event (the frame's mouse press or release, else a repaint).
        public static void GUIStep()
        {
            Drawn.Clear();
            EventType type = Input.m_PressedThisFrame.Count > 0 ? EventType.MouseDown :
                             m_ReleasedThisFrame.Count > 0 ? EventType.MouseUp : EventType.Repaint;
            Event.current = new Event { type = type };
            foreach( MonoBehaviour script in LiveScripts() )
            {
                if( IsLive( script ) )
                    CallScript( script, "OnGUI" );
            }
        }

        // Destroys every scene object (their scripts get OnDisable and OnDestroy) and resets the
        // engine's state, so that the next run starts on an empty scene.
        public static void Quit()
        {
            foreach( GameObject obj in m_Scene.ToArray() )
            {
                if( ReferenceEquals( obj.transform.parent, null ) )
                    Object.Destroy( obj );
            }
            foreach( GameObject obj in m_Scene.ToArray() )
                Object.Destroy( obj );
            m_Scene.Clear();
            m_PendingLoads.Clear();
            Object.m_KeptOnLoad.Clear();
            Resources.m_Loaded.Clear();
            Time.frameCount = 0;
            Time.deltaTime = 0f;
            m_QueuedPresses.Clear();
            m_QueuedReleases.Clear();
            m_ReleasedThisFrame.Clear();
            Input.m_PressedThisFrame.Clear();
            Input.mousePosition = Vector3.zero;
            SetScreenSize( Screen.m_DefaultWidth, Screen.m_DefaultHeight );
            Event.current = null;
            Drawn.Clear();
            GUI.Reset();
        }

        // -------
        // The enabled scripts on active scene objects, as a list taken now.
        static List<MonoBehaviour> LiveScripts()
        {
            return m_Scene.ToArray().Where( obj => obj.activeInHierarchy ).SelectMany( obj => obj.Scripts ).Where( script => script.enabled ).ToList();
        }

        static bool IsLive( MonoBehaviour script ) => !script.m_Destroyed && script.enabled && script.gameObject.activeInHierarchy;

        // Calls a lifecycle method (private or not, here or in a base class) when the script has
        // one. As in the engine, what it throws is logged and the frame goes on.
        internal static void CallScript( MonoBehaviour script, string method_name )
        {
            MethodInfo method = FindMethod( script.GetType(), method_name );
            if( method == null )
                return;
            try
            {
                method.Invoke( script, null );
            }
            catch( TargetInvocationException exception )
            {
                Debug.LogError( exception.InnerException ?? exception );
            }
        }

        static MethodInfo FindMethod( Type type, string method_name )
        {
            Dictionary<string, MethodInfo> methods;
            if( !m_Methods.TryGetValue( type, out methods ) )
            {
                methods = new Dictionary<string, MethodInfo>();
                m_Methods[ type ] = methods;
            }
            MethodInfo method;
            if( methods.TryGetValue( method_name, out method ) )
                return method;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for( Type t = type; t != null && t != typeof( MonoBehaviour ); t = t.BaseType )
            {
                method = t.GetMethod( method_name, flags, null, Type.EmptyTypes, null );
                if( method != null && !method.ContainsGenericParameters )
                    break;
                method = null;
            }
            methods[ method_name ] = method;
            return method;
        }
    }
}
