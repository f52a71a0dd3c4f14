/*
 * Draws a draggable on-screen table of tracked name and value rows with Unity's immediate-mode
 * GUI. Track adds a row or refreshes the same-named one. OnGUI redraws all rows on each GUI event,
 * greying stale rows and drawing paused ones red. Pressing the title row starts a drag that moves
 * consolePosition until release, and row widths come from Console.nameWidth, which OnGUI widens.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConsoleObject : MonoBehaviour
{
    // Members
    // ------------
    public Vector2 dragOffset;
    public bool isDragging = false;
    public Vector2 consolePosition;
    public List<ConsoleVar> vars = new List<ConsoleVar>();
    
    /// <summary>
    /// A matching name gets the new value through Refresh, which ignores it while that row is
    /// paused, and rows keep the order in which they were first tracked.
    /// </summary>
    public void Track( string name, string val )
    {
        ConsoleVar toAdd = new ConsoleVar( name, val );
        for( int index=0;index<vars.Count;index++ )
        {
            ConsoleVar existing = vars[index];
            if( existing.name == toAdd.name )
            {
                existing.Refresh( toAdd.val );
                return;
            }
        }
        vars.Add( toAdd );
    }
    
    // Refresh User Interface
    // ---------
	void OnGUI()
    {
        // The height is one title row plus one row per variable. With nameWidth 60 the box is 120
        // wide, and any widening done in the row loop below shows from the next call.
        Rect cRect = new Rect( consolePosition.x, consolePosition.y,
                               Console.nameWidth * 2f, (vars.Count + 1) * Console.rowHeight );
        
        if( isDragging )
        {
            var p = GetMousePos();
            consolePosition.x = p.x - dragOffset.x;
            consolePosition.y = p.y - dragOffset.y;
        }
        
        // Draw an empty box
        GUI.Box(cRect,string.Empty);
        cRect.height = Console.rowHeight;
        
        // Title Bar
        GUI.skin.label.alignment = TextAnchor.MiddleCenter;
        if(Clicked(cRect))
            OnStartDrag(cRect);
        else if(Released())
            OnDragStop();
        GUI.Label(cRect,Console.title);
        cRect.y += cRect.height;
        
        foreach( ConsoleVar cv in vars )
        {
            GUI.color = cv.IsUpToDate() ? Console.cActive : Console.cInactive;
            // The stale-or-fresh colour is saved before the red override, so the pause button
            // keeps it even when the row text is red.
            var col = GUI.color;
            if( !cv.enabled )
            {
                GUI.color = Color.red;
            }
            // Row layout
            GUI.skin.label.alignment = TextAnchor.MiddleLeft;
            Console.nameWidth = (int) Mathf.Max(
                GUI.skin.label.CalcSize(new GUIContent(cv.name)).x,
                GUI.skin.label.CalcSize(new GUIContent(cv.val.ToString())).x,
                Console.nameWidth
                );
            GUI.Label(cRect,cv.name);
            // Halving and shifting puts the value in the right half, then the rect is restored for
            // the next row. For example, x 100 and width 120 draw the value at x 160, width 60.
            cRect.width /= 2f;
            cRect.x += cRect.width;
            GUI.Label(cRect,cv.val);
            cRect.x -= cRect.width;
            cRect.width *= 2f;
            Rect eRect = new Rect( cRect.xMax, cRect.y, Console.rowHeight, Console.rowHeight );
            GUI.skin.label.alignment = TextAnchor.MiddleCenter;

            GUI.color = col;
            if( GUI.Button( eRect, cv.enabled ? "||" : ">" ) )
            {
                cv.enabled = !cv.enabled;
            }
            
            
            cRect.y += Console.rowHeight;
        }
    }
    
    ///Input Handling
    
    public void OnStartDrag( Rect r )
    {
        // The offset is the grab point inside the title bar. A rect at (100,50) and the mouse at
        // (130,55) give (30,5), so the box follows without jumping.
        dragOffset = GetMousePos() - new Vector2(r.x,r.y);
        isDragging = true;
    }
    
    public void OnDragStop()
    {
        dragOffset = Vector2.zero;
        isDragging = false;
    }
    
    public bool Released()
    {
        // A mouse-up only ends a drag that is in progress.
        return isDragging && Event.current.type == EventType.MouseUp;
    }
    
    public bool Clicked( Rect r )
    {
        return MouseOver(r) && Event.current.type == EventType.MouseDown;
    }
    
    public bool MouseOver( Rect r )
    {
        return r.Contains(GetMousePos());
    }
    
    //Helpers
    
    //Returns y down GUI mousepos, rather than Unity-Style y up
    Vector2 GetMousePos()
    {
        return new Vector2( Input.mousePosition.x, Screen.height - Input.mousePosition.y );
    }
}
