/*
 * Checks the shared utilities against the test engine. The console overlay is driven by simulated
 * mouse input and read back through the recorded drawings. The other tests cover the priority
 * queue, the PID controller, the ordered dictionary, observed values, spatial search, name-spaced
 * messaging, JSON and debug forwarding. Several assertions read the captured Log for warnings and
 * errors, and every test relies on EngineTest's fresh folder and restored console.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Pelvivio;
using Xunit;

public class UtilityTests : EngineTest
{
    /// <summary>
    /// A row is every drawing that shares the y position of the label carrying the name, in the
    /// order it was drawn. Index 0 is the label, 1 is the value and 2 is the toggle.
    /// </summary>
    static List<EngineHost.Drawing> Row( string name )
    {
        EngineHost.Drawing label = EngineHost.Drawn.Find( ( x ) => x.kind == "Label" && x.text == name );
        return EngineHost.Drawn.FindAll( ( x ) => x.rect.y == label.rect.y );
    }

    static void Click( Rect rect )
    {
        // Screen coordinates grow upward while GUI rectangles grow downward, so y is flipped.
        // Adding 1 puts the point just inside the rectangle's top-left corner.
        EngineHost.SetMousePosition( new Vector3( rect.x + 1, Screen.height - ( rect.y + 1 ), 0 ) );
        EngineHost.PressMouseButton( 0 );
    }

    [Fact]
    public void ConsoleDrawsTrackedValuesTogglesThemAndDragsTheBox()
    {
        // Values are tracked between the update step and the GUI step, as game code would do
        // within a frame.
        EngineHost.Step();
        Console.Track( "gold", 5 );
        Console.Track( "ship", "Nina" );
        EngineHost.GUIStep();
        Assert.Contains( EngineHost.Drawn, ( x ) => x.kind == "Label" && x.text == Console.title );
        // The Box drawings are left out, so the gold row reads name, value and the "||" toggle.
        Assert.Equal( new[] { "gold", "5", "||" }, Row( "gold" ).Where( ( x ) => x.kind != "Box" ).Select( ( x ) => x.text ) );
        Assert.Equal( Console.cActive, Row( "ship" )[ 0 ].color );

        // Only gold is tracked this frame, so ship keeps its last value but is drawn in the
        // inactive colour.
        EngineHost.Step();
        Console.Track( "gold", 6 );
        EngineHost.GUIStep();
        Assert.Equal( "6", Row( "gold" )[ 1 ].text );
        Assert.Equal( Console.cInactive, Row( "ship" )[ 0 ].color );

        // The press takes two frames to show: the ship row turns red and its toggle reads ">". A
        // second press sets the second tracked entry back to enabled.
        Click( Row( "ship" )[ 2 ].rect );
        EngineHost.Step();
        EngineHost.GUIStep();
        EngineHost.Step();
        EngineHost.GUIStep();
        Assert.Equal( Color.red, Row( "ship" )[ 0 ].color );
        Assert.Equal( ">", Row( "ship" )[ 2 ].text );
        Click( Row( "ship" )[ 2 ].rect );
        EngineHost.Step();
        EngineHost.GUIStep();
        Assert.True( Console.co.vars[ 1 ].enabled );

        // Dragging the title by 100 right and 50 down (GUI coordinates, so screen y falls by 50)
        // must move the console position by the same offset from the title's origin. Releasing the
        // button ends the drag.
        Rect title = EngineHost.Drawn.Find( ( x ) => x.text == Console.title ).rect;
        Click( title );
        EngineHost.Step();
        EngineHost.GUIStep();
        EngineHost.SetMousePosition( new Vector3( title.x + 101, Screen.height - ( title.y + 51 ), 0 ) );
        EngineHost.Step();
        EngineHost.GUIStep();
        EngineHost.ReleaseMouseButton( 0 );
        EngineHost.Step();
        EngineHost.GUIStep();
        Assert.Equal( new Vector2( title.x + 100, title.y + 50 ), Console.co.consolePosition );
        Assert.False( Console.co.isDragging );
    }

    /// <summary>
    /// Jobs compare by priority alone, so equal priorities are equal keys and only Name tells them
    /// apart.
    /// </summary>
    struct Job : IComparable<Job>
    {
        public int Priority;
        public string Name;

        public int CompareTo( Job other )
        {
            return Priority.CompareTo( other.Priority );
        }
    }

    [Fact]
    public void PriorityQueueKeepsOrderAndFindsAmongEqualKeys()
    {
        // A starting capacity of 2 with five values forces the queue to grow. Dequeue returns the
        // largest value, 6. Removing index 0 then drops 1, leaving 3, 4, 5 in the copy.
        var queue = new PelvivioPriorityQueue<int>( 2 );
        foreach( int value in new[] { 3, 6, 1, 4, 5 } )
            queue.Enqueue( value );
        Assert.Equal( 6, queue.Dequeue() );
        queue.Remove( 0 );
        var left = new int[ queue.Count ];
        queue.CopyTo( left );
        Assert.Equal( new[] { 3, 4, 5 }, left );

        var jobs = new PelvivioPriorityQueue<Job>();
        foreach( string name in new[] { "a", "b", "c", "d" } )
            jobs.Enqueue( new Job { Priority = 1, Name = name } );
        var copy = new Job[ 4 ];
        jobs.CopyTo( copy );
        // The four jobs are equal keys, so FindIndex must return the stored position of the job
        // that is fully equal, name included, not just the first with priority 1.
        Assert.Equal( Array.FindIndex( copy, ( x ) => x.Name == "a" ), jobs.FindIndex( new Job { Priority = 1, Name = "a" } ) );
        Assert.Equal( Array.FindIndex( copy, ( x ) => x.Name == "d" ), jobs.FindIndex( new Job { Priority = 1, Name = "d" } ) );
        Assert.False( jobs.Contains( new Job { Priority = 1, Name = "z" } ) );

        // The built-in self-check reports problems through the log, so it passes when no "Error:"
        // line appears.
        PelvivioPriorityQueue<int>.Test();
        Assert.DoesNotContain( "Error:", Log );
    }

    [Fact]
    public void PidControllerSumsRecentErrorsAndDerivesTheirChange()
    {
        // Traced with the first argument as the error: 2×0.5 gives 1 and 1. The zero-length step
        // adds nothing, giving 2. Adding 4×0.5 keeps only the last two terms, 1+2=3. After Clear,
        // 1×1 gives 1.
        var integral = new PelvivioPIDController<Vector3>( new PelvivioPIDCalculatorVector3(), 0, 1, 0, 2 );
        integral.Update( new Vector3( 2, 0, 0 ), Vector3.zero, 0.5f );
        integral.Update( new Vector3( 2, 0, 0 ), Vector3.zero, 0.5f );
        integral.Update( new Vector3( 2, 0, 0 ), Vector3.zero, 0 );
        Assert.Equal( new Vector3( 2, 0, 0 ), integral.GetOutput() );
        integral.Update( new Vector3( 4, 0, 0 ), Vector3.zero, 0.5f );
        Assert.Equal( new Vector3( 3, 0, 0 ), integral.GetOutput() );
        integral.Clear();
        integral.Update( new Vector3( 1, 0, 0 ), Vector3.zero, 1 );
        Assert.Equal( new Vector3( 1, 0, 0 ), integral.GetOutput() );

        // Proportional 1 plus change 1/0.5=2 gives 3. The repeated error has zero change, leaving
        // 1.
        var derivative = new PelvivioPIDController<Vector2>( new PelvivioPIDCalculatorVector2(), 1, 0, 1 );
        derivative.Update( new Vector2( 1, 0 ), Vector2.zero, 0.5f );
        Assert.Equal( 3f, derivative.GetOutput().x, 4 );
        derivative.Update( new Vector2( 1, 0 ), Vector2.zero, 0.5f );
        Assert.Equal( 1f, derivative.GetOutput().x, 4 );
    }

    [Fact]
    public void OrderedDictionaryKeepsInsertionOrderAndReplacesInPlace()
    {
        var dictionary = new PelvivioOrderedDictionary<string, int>();
        dictionary[ "b" ] = 1;
        dictionary.Add( "a", 2 );
        // Setting an existing key replaces its value in place, so "b" stays first.
        dictionary[ "b" ] = 3;
        Assert.Equal( new[] { "b:3", "a:2" }, dictionary.Select( ( x ) => x.Key + ":" + x.Value ) );
        // A missing key reads as the default value instead of throwing.
        Assert.Equal( 0, dictionary[ "missing" ] );
    }

    [Fact]
    public void ObservedValueTellsBothKindsOfObserversAndClonesThem()
    {
        var calls = new List<string>();
        var value = new ObservedValue<int>( 1 );
        value.Context = "ctx";
        ObservedValue<int>.OnValueChanged typed = ( context, before, after ) => calls.Add( context + ":" + before + ">" + after );
        OnValueChangedGeneric generic = ( observed, context, before, after ) => calls.Add( "raw " + observed.GetValueRaw() );
        value.AddObserver( typed );
        // Adding the same observer twice still gives one call per change. Typed observers are
        // called before generic ones.
        value.AddObserver( typed );
        value.AddObserver( generic );
        value.Value = 2;
        Assert.Equal( new[] { "ctx:1>2", "raw 2" }, calls );

        // The clone keeps the context and both observers. Removing an observer from the original
        // afterwards leaves the clone's list unchanged.
        ObservedValue<int> clone = value.Clone();
        value.RemoveObserver( typed );
        calls.Clear();
        clone.Value = 5;
        Assert.Equal( new[] { "ctx:2>5", "raw 5" }, calls );
        calls.Clear();
        value.Value = 3;
        Assert.Equal( new[] { "raw 3" }, calls );

        // An observer that removes itself during a set leaves the others told.
        ObservedValue<int>.OnValueChanged once = null;
        once = ( context, before, after ) => { calls.Add( "once" ); value.RemoveObserver( once ); };
        value.AddObserver( once );
        calls.Clear();
        value.Value = 4;
        Assert.Equal( new[] { "once", "raw 4" }, calls );
    }

    [Fact]
    public void ClosestComponentAndTransformSearchByName()
    {
        var origin = new GameObject( "origin" ).transform;
        var near = new GameObject( "near" ).transform;
        var tie = new GameObject( "tie" ).transform;
        // Both objects are at distance 1, so the first in the list wins the tie. An empty list
        // gives null.
        near.position = new Vector3( 0, 1, 0 );
        tie.position = new Vector3( 1, 0, 0 );
        Assert.Same( near, SpatialHelpers.FindClosest( new List<Transform> { near, tie }, origin ) );
        Assert.Null( SpatialHelpers.FindClosest( new List<Transform>(), origin ) );

        tie.SetParent( near, true );
        near.SetParent( origin, true );
        // Search includes the object itself and reaches a grandchild. An unknown name gives null.
        Assert.Same( tie, origin.Search( "tie" ) );
        Assert.Same( origin, origin.Search( "origin" ) );
        Assert.Null( origin.Search( "none" ) );
    }

    [Fact]
    public void MessagingSendsToRegisteredHandlersByNamespacedName()
    {
        var root = new GameObject( "root" );
        var parent = new GameObject( "parent" );
        var child = new GameObject( "child" );
        parent.transform.SetParent( root.transform, true );
        child.transform.SetParent( parent.transform, true );
        // "local", "parent" and "grandparent" are replaced by the instance id of the object, its
        // parent or its grandparent. An unknown prefix is kept as it is and logged as a warning.
        Assert.Equal( child.GetInstanceID() + "::hit", Messaging.CreateNamespacedMessage( child, "local::hit" ) );
        Assert.Equal( parent.GetInstanceID() + "::hit", Messaging.CreateNamespacedMessage( child, "parent::hit" ) );
        Assert.Equal( root.GetInstanceID() + "::hit", Messaging.CreateNamespacedMessage( child, "grandparent::hit" ) );
        Assert.Equal( "odd::hit", Messaging.CreateNamespacedMessage( child, "odd::hit" ) );
        Assert.Contains( "Warning: Unrecognised namespace in message: odd::hit", Log );

        var received = new List<string>();
        Messaging.MessageHandler handler = ( args ) => received.Add( string.Join( ",", args.Select( ( x ) => x.Key + "=" + x.Value.Object ) ) );
        Messaging.RegisterMessage( "util::ping", handler );
        Assert.True( Messaging.IsRegistered( "util::ping", handler ) );
        Messaging.SendMessage( "util::ping", new Dictionary<string, Messaging.MessageData> { { "n", new Messaging.MessageData( 1 ) } } );
        // An anonymous object's properties become arguments; the null b is absent from what the
        // handler received. After deregistering, the third send reaches no one.
        Messaging.SendMessage( "util::ping", new { a = 2, b = (string)null } );
        Messaging.DeRegisterMessage( "util::ping", handler );
        Messaging.SendMessage( "util::ping", new { a = 3 } );
        Assert.Equal( new[] { "n=1", "a=2" }, received );

        // A handler that deregisters itself while invoked leaves the next one called.
        Messaging.MessageHandler once = null;
        once = ( args ) => { received.Add( "once" ); Messaging.DeRegisterMessage( "util::ping", once ); };
        Messaging.RegisterMessage( "util::ping", once );
        Messaging.RegisterMessage( "util::ping", handler );
        // The self-removing handler runs only on the first send, and the other handler still runs
        // in that same send.
        Messaging.SendMessage( "util::ping", new { a = 4 } );
        Messaging.SendMessage( "util::ping", new { a = 5 } );
        Assert.Equal( new[] { "n=1", "a=2", "once", "a=4", "a=5" }, received );
    }

    [Fact]
    public void JsonRoundTripsObjectsListsAndNumbers()
    {
        string text = Pelvivio.JSON.Json.Serialize( new Dictionary<string, object> {
            { "n", 3 }, { "f", 0.5f }, { "ok", true }, { "none", null }, { "list", new List<object> { "a", 2 } } } );
        var back = (Dictionary<string, object>)Pelvivio.JSON.Json.Deserialize( text );
        // Integers come back as long and fractional numbers as double; 0.5 is exact in binary, so
        // equality holds.
        Assert.Equal( 3L, back[ "n" ] );
        Assert.Equal( 0.5, back[ "f" ] );
        Assert.Equal( true, back[ "ok" ] );
        Assert.Null( back[ "none" ] );
        Assert.Equal( new List<object> { "a", 2L }, back[ "list" ] );
    }

    [Fact]
    public void PelvivioDebugForwardsToTheEngineAndAssertsWithArguments()
    {
        Pelvivio.Debug.Log( "plain" );
        Pelvivio.Debug.LogWarning( "careful" );
        Pelvivio.Debug.Assert( true, "never" );
        // Format arguments are applied only when the condition fails, and the failure is logged as
        // an error line.
        Pelvivio.Debug.Assert( false, "bad {0}", 3 );
        Assert.Contains( "plain", Log );
        Assert.Contains( "Warning: careful", Log );
        Assert.Contains( "Error: bad 3", Log );
        Assert.DoesNotContain( "never", Log );
    }
}
