/*
 * Checks the graph nodes one family at a time: flow, values, lists, objects, materials, GUI,
 * input, crew, brawl and adverts. Each test writes a graph in EngineTest's text form, feeds it
 * game objects or values as external variables, steps frames, and then reads the log or the
 * objects for the result. A Print node writes one log line per linked input, each line with its
 * prefix, which is why several assertions look for runs of lines. Some tests touch static game
 * state, such as the camera stack, the current level and the metrics queue, and set or clear it
 * themselves.
 */
using System.IO;
using UnityEngine;
using Pelvivio;
using Pelvivio.Advertising;
using Pelvivio.GraphScript;
using Pelvivio.PelvivioGUIInternal;
using Xunit;

public class NodeTests : EngineTest
{
    /// <summary>
    /// Hides EngineTest.Run so that external variables can be set on the new component; they are
    /// set before any frame, so the graph sees them when it starts.
    /// </summary>
    static GraphScriptComponent Run( GraphTemplate graph, params Processor.ExternalVariable[] variables )
    {
        GraphScriptComponent component = EngineTest.Run( graph );
        component.ExternalVariables = variables;
        return component;
    }

    static Processor.ExternalVariable Var( string name, object value )
    {
        return new Processor.ExternalVariable( name, value );
    }

    [Fact]
    public void FlowErrorLogsItsTextThenGoesOnToExit()
    {
        // Error logs its text and still follows its out link, so the flow reaches the print and
        // then Exit.
        Run( Graph( "flow",
            "Main start>1.in",
            "Error ErrorText:string=boom out>2.print",
            "Print Prefix:string=after in_text~mark printed>3.in",
            "Exit",
            "Variable mark:string=!" ) );
        Frames( 1 );
        Assert.Contains( "Error: boom", Log );
        Assert.Contains( "after!", Log );
    }

    [Fact]
    public void ValuesAreAddedComparedCopiedAndCleared()
    {
        // Trace: 2+3 gives 5, 2+0.5 gives 2.5, hel+lo gives hello, the vector (1,2,3) added to
        // itself gives (2,4,6), and Random with bounds 4 and 4 can only give 4. The checks then
        // follow yes or no: 5 equals five, is greater than 2.5 and not less, and flag is true.
        // copy takes sum and is nulified, so IsValidObject goes to no and prints checked_hel. Its
        // printed link leads to node 29, the second Random, whose empty Min fails to convert and
        // leaves NaN.
        Run( Graph( "values",
            "Main start>1.add",
            "AddVariable in_1~two in_2~three out~sum added>2.add",
            "AddVariable in_1~two in_2~half out~fsum added>3.add",
            "AddVariable in_1~s1 in_2~s2 out~str added>4.add",
            "AddVariable in_1~v in_2~v out~vsum added>5.in",
            "Random Min:float=4 Max:float=4 out_value~rnd out>6.print",
            "Print Prefix:string=got: in_text~sum in_text~fsum in_text~str in_text~vsum in_text~rnd printed>7.check",
            "IsEqual in_1~sum in_2~five yes>8.check",
            "IsGreaterThan in_1~sum in_2~fsum yes>9.check",
            "IsLessThan in_1~sum in_2~fsum no>10.check",
            "IsTrue in_1~flag yes>11.set",
            "SetVariable in~sum out~copy done>12.nulify",
            "Nulify in_object~copy done>13.check",
            "IsValidObject in_object~copy no>14.print",
            "Print Prefix:string=checked_ in_text~s1 printed>29.in",
            "Variable two:int=2", "Variable three:int=3", "Variable five:int=5", "Variable half:float=0.5",
            "Variable s1:string=hel", "Variable s2:string=lo", "Variable flag:bool=true",
            "Variable sum:object=", "Variable fsum:object=", "Variable str:object=", "Variable vsum:object=",
            "Variable rnd:object=", "Variable copy:object=", "ExternalVariable v:object=",
            "Random Min:object= Max:float=4 out_value~rnd out>30.print",
            "Print Prefix:string=empty_min: in_text~rnd" ),
            Var( "v", new Vector3( 1, 2, 3 ) ) );
        Frames( 1 );
        foreach( string line in new[] { "got:5", "got:2.5", "got:hello", "got:" + new Vector3( 2, 4, 6 ), "got:4", "checked_hel",
                                        "Failed to convert  to float", "empty_min:NaN" } )
            Assert.Contains( line, Log );
    }

    [Fact]
    public void ListsAreBuiltSearchedWalkedAndPopped()
    {
        Run( Graph( "lists",
            "Main start>1.create",
            "CreateCollection out_new_empty_collection~list created>2.check",
            "IsEmpty in_list~list yes>3.add",
            "Add in_list~list in_item~a out_list~list added>4.add",
            "Add in_list~list in_item~b out_list~list added>5.add",
            "Add in_list~list in_item~a out_list~list added>6.remove",
            "Remove in_list~list in_item~a out_list~rest removed>7.count",
            "Count in_list~list out_count~n counted>8.check",
            "Contains in_list~rest in_item~b yes>9.iterate",
            "Foreach in_list~list out_current~item iteration>10.print done>11.pop",
            "Print Prefix:string=each: in_text~item",
            "PopHead in_list~list out_list~rest out_item~item popped>12.print",
            "Print Prefix:string=list: in_text~n in_text~item in_text~rest",
            "Variable list:object=", "Variable rest:object=", "Variable item:object=", "Variable n:object=",
            "Variable a:string=a", "Variable b:string=b" ) );
        Frames( 1 );
        // Add keeps duplicates, so list holds a, b, a and Foreach walks all three in order;
        // dropping carriage returns lets the check work with either line ending.
        Assert.Contains( "each:a\neach:b\neach:a\n", Log.Replace( "\r", "" ) );
        // Remove writes a copy without the first a, [ b, a ], to rest and leaves list with three
        // items; PopHead then takes a from the head of list and again writes [ b, a ] to rest.
        Assert.Contains( "list:3\nlist:a\nlist:[ b, a ]", Log.Replace( "\r", "" ) );
    }

    [Fact]
    public void ObjectsAreSwitchedMovedFoundAndDespawned()
    {
        var camera = new GameObject( "camera" );
        camera.AddComponent<Camera>();
        // The camera starts inactive so that ActivateObject has something to switch on.
        camera.SetActive( false );
        var parent = new GameObject( "parent" );
        var child = new GameObject( "child" );
        child.transform.position = new Vector3( 1, 2, 3 );
        var junk = new GameObject( "junk" );
        var crowd = new GameObject( "crowd" );
        GraphScriptComponent runner = Run( Graph( "objects",
            "Main start>1.activate",
            "ActivateObject in_object~camera activated>2.attach",
            "AttachAsChild in_object~child in_parent~parent attached>3.set",
            "SetTransform in_object~parent in_position~where done>4.set",
            "SetScale in_object~child in_scale~scale done>5.get",
            "GetTransform in_object~child out_position~pos got>6.rotate",
            "RotateTowards in_object~parent in_to~target rotated>7.find",
            "FindChildObject in_parent_object~parent Name:string=child out_found_object~found found>8.get",
            "GetParentObject in_object~found out_parent~up found>9.get",
            "GetName in_object~up out_name~name got>10.print",
            "Print Prefix:string=obj: in_text~pos in_text~name printed>11.despawn",
            "Despawn in_objects~junk in_objects~crowd",
            "Start Name:string=off start>13.deactivate",
            "DeactivateObject in_object~camera",
            "Variable scale:float=2", "Variable pos:object=", "Variable found:object=", "Variable up:object=",
            "Variable name:object=", "ExternalVariable camera:object=", "ExternalVariable child:object=",
            "ExternalVariable parent:object=", "ExternalVariable where:object=", "ExternalVariable target:object=",
            "ExternalVariable junk:object=", "ExternalVariable crowd:object=" ),
            Var( "camera", camera ), Var( "child", child ), Var( "parent", parent ), Var( "junk", junk ), Var( "crowd", new[] { crowd } ),
            Var( "where", new Vector3( 10, 0, 0 ) ), Var( "target", new Vector3( 20, 5, 0 ) ) );
        runner.StartNodeToMessagesPairs = new[] {
            new GraphScriptComponent.StartNodeToMessagesPair { StartNode = "off", Messages = new[] { "local::off" } } };
        // Trace: the child is attached while the parent sits at the origin, so it keeps its place
        // (1,2,3), and moving the parent to (10,0,0) takes the child to (11,2,3). RotateTowards
        // from (10,0,0) to (20,5,0) ends facing (1,0,0), so the difference in height is left out
        // of the turn.
        Frames( 1 );

        Assert.True( camera.activeSelf );
        // Activating a camera object makes its camera the active one.
        Assert.Same( camera.GetComponent<Camera>(), PelvivioCamera.ActiveCamera );
        Assert.Same( parent.transform, child.transform.parent );
        Assert.Equal( new Vector3( 2, 2, 2 ), child.transform.localScale );
        Assert.Contains( "obj:" + new Vector3( 11, 2, 3 ), Log );
        Assert.Contains( "obj:parent", Log );
        Assert.Equal( new Vector3( 1, 0, 0 ), parent.transform.rotation * Vector3.forward );
        Assert.True( junk == null );
        // A typed array, as the active-units node gives, is despawned too.
        Assert.True( crowd == null );

        // The message wakes the off start node, which deactivates the camera and takes it off the
        // camera stack.
        Messaging.SendMessage( Messaging.CreateNamespacedMessage( runner.gameObject, "local::off" ) );
        Frames( 1 );
        Assert.False( camera.activeSelf );
        Assert.Empty( PelvivioCamera.CameraStack );
    }

    [Fact]
    public void LooksSetMaterialPropertiesShadersAndAnimationState()
    {
        var body = new GameObject( "body" );
        body.AddComponent<MeshRenderer>();
        Animator animator = body.AddComponent<Animator>();
        var arm = new GameObject( "arm" );
        arm.transform.SetParent( body.transform, false );
        arm.AddComponent<MeshRenderer>();
        var material = new Material( Shader.Find( "Standard" ) );
        Run( Graph( "looks",
            "Main start>1.set",
            "SetMaterial in_object~body in_material~material done>2.set",
            "SetMaterialFloatProperty in_object~body PropertyName:string=_Glow PropertyValue:float=0.5 done>3.set",
            "SetShader in_object~body Name:string=Unlit/Color DefaultColor:int=3 done>4.set",
            "SetShader in_object~body Name:string=Missing DefaultColor:int=1 done>5.play",
            "PlayStateName in_object~body in_state_name~state",
            "Variable state:string=Dance", "ExternalVariable body:object=", "ExternalVariable material:object=" ),
            Var( "body", body ), Var( "material", material ) );
        // The float property also reaches the arm's renderer, a child of body. The missing shader
        // only logs a warning; its done still fires, so the animator gets its state.
        Frames( 1 );

        Assert.Same( material, body.GetComponent<Renderer>().material );
        Assert.Equal( 0.5f, material.GetFloat( "_Glow" ) );
        Assert.Equal( 0.5f, arm.GetComponent<Renderer>().material.GetFloat( "_Glow" ) );
        Assert.Equal( "Unlit/Color", material.shader.name );
        Assert.Equal( Color.red, material.color );
        Assert.Contains( "Warning: Node SetShader - Missing not found", Log );
        Assert.Equal( "Dance", animator.currentState );
    }

    [Fact]
    public void GuiLabelsSpritesFlagsBindingsAndModalState()
    {
        // An empty star.png in the test folder is enough for a sprite named star to be found; none
        // has no file and is logged as an error.
        File.WriteAllText( Path.Combine( Folder, "star.png" ), "" );
        var hud = new GameObject( "hud" );
        // Label and icon sit under hud, so the nodes given hud must find them among its children.
        var label = new GameObject( "label" ).AddComponent<PelvivioGUIText>();
        label.transform.SetParent( hud.transform, false );
        var icon = new GameObject( "icon" ).AddComponent<UnityEngine.UI.Image>();
        icon.transform.SetParent( hud.transform, false );
        // gold is bound before the graph runs, so GetGUIVariable finds 42; nothing is never bound
        // and takes not_found.
        KeyDataBindings.Bind( "gold", new ObservedValue<int>( 42 ) );
        GraphTemplate graph = Graph( "gui",
            "Main start>1.set",
            "SetGUILabel in_object~hud Text:string=Ahoy done>2.set",
            "SetGUISprite in_object~hud Name:string=none done>3.set",
            "SetGUISprite in_object~hud Name:string=star done>4.set",
            "SetGUIEnabled Enable:bool=false done>5.get",
            "GetGUIVariable VariableName:string=gold out_variable~gold found>6.get",
            "GetGUIVariable VariableName:string=nothing out_variable~nothing not_found>7.check",
            "IsModalWindowOpen no>8.print yes>9.print",
            "Print Prefix:string=closed: in_text~gold",
            "Print Prefix:string=open: in_text~gold",
            "Variable gold:object=", "Variable nothing:object=", "ExternalVariable hud:object=" );
        Run( graph, Var( "hud", hud ) );
        Frames( 1 );

        Assert.Equal( "Ahoy", label.text );
        Assert.Contains( "Error: Unable to find sprite none", Log );
        Assert.Equal( "star", icon.sprite.name );
        Assert.False( GUI.enabled );
        Assert.Contains( "closed:42", Log );

        // With a ModalActive object present, the same graph run again takes the yes branch.
        new GameObject( "dialog" ).AddComponent<ModalActive>();
        Run( graph, Var( "hud", hud ) );
        Frames( 1 );
        Assert.Contains( "open:42", Log );
    }

    [Fact]
    public void InputMouseButtonColliderUnderMouseAndSceneLoad()
    {
        var camera = new GameObject( "camera" );
        camera.transform.position = new Vector3( 0, 0, -10 );
        // The camera sits 10 units back looking along z and the box is at the origin, so a ray
        // from the screen centre hits the box.
        PelvivioCamera.CameraStack.Push( camera.AddComponent<Camera>() );
        var box = new GameObject( "box" );
        box.AddComponent<BoxCollider>();
        // start fires three branches from one output, all in the same frame.
        GraphTemplate graph = Graph( "input",
            "Main start>1.check start>2.check start>3.load",
            "IsMouseButtonDown Button:int=0 yes>4.print",
            "IsMouseOverCollider in_object~box yes>5.print no>6.print",
            "LoadScene Scene:string=harbour Internal:object= loaded>7.print",
            "Print Prefix:string=down in_text~mark",
            "Print Prefix:string=over in_text~mark",
            "Print Prefix:string=off in_text~mark",
            "Print Prefix:string=loaded in_text~mark",
            "Variable mark:string=!", "ExternalVariable box:object=" );
        try
        {
            EngineHost.SetMousePosition( new Vector3( Screen.width / 2f, Screen.height / 2f, 0 ) );
            EngineHost.PressMouseButton( 0 );
            Run( graph, Var( "box", box ) );
            Frames( 1 );
            Assert.Contains( "down!", Log );
            Assert.Contains( "over!", Log );
            // The scene load finishes a frame later, so loaded! only appears after the second
            // frame.
            Assert.DoesNotContain( "loaded!", Log );
            Frames( 1 );
            Assert.Contains( "loaded!", Log );

            // From the screen corner the ray misses the box.
            EngineHost.SetMousePosition( new Vector3( 0, 0, 0 ) );
            Run( graph, Var( "box", box ) );
            Frames( 1 );
            Assert.Contains( "off!", Log );
            // Split gives two pieces only if down! appears once: the button counts as down in the
            // frame it was pressed, not in this later run.
            Assert.Equal( 2, Log.Split( "down!" ).Length );
        }
        finally
        {
            // The camera stack is static, so it is emptied even when an assertion fails.
            PelvivioCamera.CameraStack.Clear();
        }
    }

    [Fact]
    public void CrewItemsAndLevelsComeFromPlayerAndConfiguration()
    {
        Run( Graph( "crew",
            "Main start>1.get",
            "GetUnlockedCrew out_unlocked_crew_list~crew done>2.get",
            "GetLockedCrew out_locked_crew_list~locked done>3.get",
            "GetCrewInfo in_crew_name~captain out_title~title out_description~description got>4.get",
            "GetItemInfo in_item_name~rope out_title~item_title got>5.get",
            "GetItemInfo in_item_name~bogus not_found>6.get",
            "GetUnlockedItems out_unlocked_item_list~items done>7.get",
            "GetInventoryItemCount ItemId:string=rope out_item_count~count done>8.get",
            "GetDeployedCrewIds out_id_list~deployed done>9.set",
            "SetCurrentLevel LevelNumber:int=1 done>10.get",
            "GetDeployedCrewIds out_id_list~required done>11.print",
            "Print Prefix:string=crew: in_text~crew in_text~locked in_text~title in_text~description in_text~item_title in_text~items in_text~count in_text~deployed in_text~required",
            "Variable captain:string=captain", "Variable rope:string=rope", "Variable bogus:string=bogus",
            "Variable crew:object=", "Variable locked:object=", "Variable title:object=", "Variable description:object=",
            "Variable item_title:object=", "Variable items:object=", "Variable count:object=",
            "Variable deployed:object=", "Variable required:object=" ) );
        // The current level is set after Run but before the first frame, which is when the graph
        // reads it.
        Player.CurrentLevel = Configure.Levels[ 0 ];
        Frames( 1 );

        // Read in order: captain and navigator are unlocked and gunner is locked; rope and lantern
        // are unlocked, with three ropes; the deployed crew is [ captain, navigator ] before
        // SetCurrentLevel and [ captain ] after it. bogus takes not_found and the chain goes on.
        Assert.Contains( string.Join( "\n", "crew:[ captain, navigator ]", "crew:[ gunner ]", "crew:captain_title",
                                      "crew:captain_description", "crew:rope_title", "crew:[ rope, lantern ]", "crew:3",
                                      "crew:[ captain, navigator ]", "crew:[ captain ]" ), Log.Replace( "\r", "" ) );
        // SetCurrentLevel with 1 selects Configure.Levels[ 1 ], the second level.
        Assert.Same( Configure.Levels[ 1 ], Player.CurrentLevel );
    }

    [Fact]
    public void BrawlUnitsTilesAndItsEndReportedToMetrics()
    {
        Player.CurrentLevel = Configure.Levels[ 0 ];
        new GameObject( "brawl" ).AddComponent<Brawl>();
        var tile = new GameObject( "tile" );
        tile.transform.position = new Vector3( 3, 0, 4 );
        TileNode tile_node = tile.AddComponent<TileNode>();
        tile_node.UseOverrideRotation = true;
        // An override rotation of 90 turns the unit's forward from z to x, which gives (1,0,0)
        // below.
        tile_node.OverrideRotation = 90;
        var skeleton = new GameObject( "skeleton" );
        skeleton.AddComponent<Unit>().playerSide = 1;
        var captain = new GameObject( "captain" );
        captain.AddComponent<Unit>();
        Run( Graph( "brawl",
            "Main start>1.setup",
            "SetupCharacterOnTileNode in_character~skeleton in_tile_node~tile done>2.populate",
            "PopulateCrewMemberInstance in_crew_member~captain populated>3.get",
            "BrawlGetActiveUnits UnitType:int=1 out_unit_list~units found>4.add",
            "AddTileNodeMask in_tile_node~tile TileTypeMask:int=6 added>5.remove",
            "RemoveTileNodeMask in_tile_node~tile TileTypeMask:int=2 removed>6.get",
            "GetUnitsOnTileNode in_tile_node~tile out_unit_list~on_tile found>7.clear",
            "ClearObjectives cleared>8.win",
            "BrawlWin won>9.print",
            "Print Prefix:string=brawl: in_text~units in_text~on_tile",
            "Variable units:object=", "Variable on_tile:object=", "ExternalVariable skeleton:object=",
            "ExternalVariable tile:object=", "ExternalVariable captain:object=" ),
            Var( "skeleton", skeleton ), Var( "tile", tile ), Var( "captain", captain ) );
        Frames( 1 );

        Assert.Equal( new Vector3( 3, 0, 4 ), skeleton.transform.position );
        Assert.Equal( new Vector3( 1, 0, 0 ), skeleton.transform.rotation * Vector3.forward );
        Assert.NotNull( skeleton.transform.FindChild( "bone_club(Clone)" ) );
        Assert.NotNull( captain.transform.FindChild( "hat(Clone)" ) );
        // Adding 6 sets bits 2 and 4 and removing 2 clears bit 2 again, so these two nodes leave
        // 4; the 1 in the expected 5 does not come from them.
        Assert.Equal( (TileNode.TileType)5, tile_node.tileTypeMask );
        // units and on_tile both begin with skeleton, so the prefix shows up twice.
        Assert.Equal( 2, Log.Split( "brawl:[ skeleton" ).Length - 1 );
        // BrawlWin ends the brawl and clears the instance.
        Assert.Null( Brawl.BrawlInstance );

        new GameObject( "brawl" ).AddComponent<Brawl>();
        Run( Graph( "resign", "Main start>1.resign", "BrawlResign" ) );
        Frames( 1 );
        Assert.Null( Brawl.BrawlInstance );

        // Both level ends were queued before this component existed; the queue is static, so Quit
        // still saves them.
        new GameObject( "metrics" ).AddComponent<PelvivioMetrics>();
        EngineHost.Quit();
        string saved = File.ReadAllText( Path.Combine( Folder, "metrics.dat" ) );
        // level_index 0 is the first configured level, set at the top of the test; win is true
        // from BrawlWin and false from BrawlResign.
        Assert.Matches( "\"metric\":\"trackLevelEnd\",\"params\":\\{\"level_index\":0,\"elapsed_ms\":\\d+,\"win\":true", saved );
        Assert.Matches( "\"metric\":\"trackLevelEnd\",\"params\":\\{\"level_index\":0,\"elapsed_ms\":\\d+,\"win\":false", saved );
    }

    [Fact]
    public void AdvertsAreCreatedLoadedAndShownOnlyWhenReady()
    {
        // A new advert is ready at once and reports showing after it is shown; ShowAdvert with an
        // unset ad takes failure, and that prints ads!.
        Run( Graph( "adverts",
            "Main start>1.create",
            "CreateAdvert out_ad~ad created>2.get",
            "GetAdvertStatus in_ad~ad ready>3.show",
            "ShowAdvert in_ad~ad shown>4.get",
            "GetAdvertStatus in_ad~ad showing>5.show",
            "ShowAdvert in_ad~none failure>6.print",
            "Print Prefix:string=ads in_text~mark",
            "Variable ad:object=", "Variable none:object=", "Variable mark:string=!" ) );
        Frames( 1 );
        Assert.Contains( "ads!", Log );
    }
}
