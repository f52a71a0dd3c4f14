// Plain stand-in for the Unity engine (not the engine), used because the engine cannot run here:
// time, mouse input, screen size, GUI events and the immediate GUI, which records what it draws.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        internal static readonly HashSet<int> m_PressedThisFrame = new HashSet<int>();

        // Pixels, origin at the bottom-left of the screen.
        public static Vector3 mousePosition { get; internal set; }

        // True only in the frame the press began.
        public static bool GetMouseButtonDown( int button ) => m_PressedThisFrame.Contains( button );
    }

    public static class Screen
    {
        internal const int m_DefaultWidth = 1280;
        internal const int m_DefaultHeight = 720;

        public static int width { get; internal set; } = m_DefaultWidth;
        public static int height { get; internal set; } = m_DefaultHeight;
    }

    // -------------------------------------------------------------------------------------------
    public enum EventType
    {
        MouseDown,
        MouseUp,
        MouseMove,
        MouseDrag,
        Repaint,
        Layout,
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight,
    }

    public class Event
    {
        // The event the GUI step is handling; null outside it.
        public static Event current { get; internal set; }

        public EventType type { get; set; }
    }

    // -------------------------------------------------------------------------------------------
    public class GUIContent
    {
        public GUIContent( string text ) { this.text = text; }

        public string text { get; set; }
    }

    public class GUIStyle
    {
        public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;

        // A plain measure: 7 pixels a character and 6 of padding wide, 18 high.
        public Vector2 CalcSize( GUIContent content )
        {
            int length = content == null || content.text == null ? 0 : content.text.Length;
            return new Vector2( 7f * length + 6f, 18f );
        }
    }

    public class GUISkin
    {
        public GUIStyle label { get; set; } = new GUIStyle();
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static GUISkin skin { get; set; } = new GUISkin();

        public static void Box( Rect position, string text ) => Record( "Box", position, text );
        public static void Label( Rect position, string text ) => Record( "Label", position, text );

        // True when the current event is a mouse press inside the rect while the GUI is enabled.
        public static bool Button( Rect position, string text )
        {
            Record( "Button", position, text );
            Event current = Event.current;
            if( current == null || current.type != EventType.MouseDown || !enabled )
                return false;
            Vector3 mouse = Input.mousePosition;
            return position.Contains( new Vector2( mouse.x, Screen.height - mouse.y ) );
        }

        static void Record( string kind, Rect position, string text )
        {
            EngineHost.Drawn.Add( new EngineHost.Drawing { kind = kind, rect = position, text = text, color = color } );
        }

        internal static void Reset()
        {
            color = Color.white;
            enabled = true;
            skin = new GUISkin();
        }
    }
}
