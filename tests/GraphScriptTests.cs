/*
 * Exercises the graph-script runtime end to end: each test builds graphs from text lines, runs
 * them on game objects, steps frames and checks what the graphs printed to the log. In each line
 * the node type comes first, then properties as Name:type=value, variable links as input~variable,
 * and flow links as output>index.input, where index counts the graph's lines from zero. Graphs
 * that are later found by name, through Resources.Load or a node's Graph property, are first
 * stored with WriteGraph, while Run starts a graph directly.
 */
using UnityEngine;
using Pelvivio;
using Pelvivio.GraphScript;
using Xunit;

public class GraphScriptTests : EngineTest
{
    [Fact]
    public void GraphAssetRunsMainOnceOnEachObjectInItsOwnContext()
    {
        WriteGraph( Graph( "counter",
            "Main start>1.add old>2.print",
            "AddVariable in_1~count in_2~one out~count added>2.print",
            "Print Prefix:string=count= in_text~count",
            "Variable count:int=0",
            "Variable one:int=1" ) );

        // Both objects load the same template, yet each keeps its own count, so each prints
        // count=1.
        Run( Resources.Load<GraphTemplate>( "counter" ), "first" );
        Run( Resources.Load<GraphTemplate>( "counter" ), "second" );
        // Three frames give Main room to run again; a second run on either object would print
        // count=2.
        Frames( 3 );

        // An output the node type no longer has is reported and left off.
        Assert.Contains( "Unable to find member m_Output_old for node Main.", Log );
        // Splitting on count=1 yields one more piece than there are matches, so this checks for
        // exactly two.
        Assert.Equal( 2, Log.Split( "count=1" ).Length - 1 );
        Assert.DoesNotContain( "count=2", Log );
    }

    [Fact]
    public void MessageFiresStartNodeWithItsArgumentsFromCodeAndFromSendMessageNode()
    {
        GraphScriptComponent target = Run( Graph( "target",
            "Start Name:string=on_hit start>1.print",
            "Print Prefix:string=damage= in_text~damage",
            "ExternalVariable damage:object=" ), "target" );
        target.StartNodeToMessagesPairs = new[] {
            new GraphScriptComponent.StartNodeToMessagesPair { StartNode = "on_hit", Messages = new[] { "local::hit" } } };
        // With messages mapped but none sent yet, the start node named on_hit must stay idle.
        Frames( 1 );
        Assert.DoesNotContain( "damage=", Log );

        // The anonymous object's damage property fills the graph's external variable of the same
        // name, so the print shows 5.
        Messaging.SendMessage( Messaging.CreateNamespacedMessage( target.gameObject, "local::hit" ), new { damage = 5 } );
        Frames( 1 );
        Assert.Contains( "damage=5", Log );

        // The sender names the message plain hit and gives a Namespace property rather than the
        // local:: prefix, and it carries its damage variable, 7, to the receiver object, so on_hit
        // runs again there.
        GraphScriptComponent sender = Run( Graph( "sender",
            "Main start>1.send",
            "SendMessage Message:string=hit Namespace:int=1 in_properties~damage in_receiving_objects~receiver",
            "Variable damage:int=7",
            "ExternalVariable receiver:object=" ), "sender" );
        sender.ExternalVariables = new[] { new Processor.ExternalVariable( "receiver", target.gameObject ) };
        // Two frames let both the send and the receiving print happen.
        Frames( 2 );
        Assert.Contains( "damage=7", Log );
    }

    [Fact]
    public void ExternalGraphRunsSubGraphWithVariablesOutputsAndReturn()
    {
        // The sub graph adds one to its external value and fires progress; once its scene has
        // loaded, both returns, abort and done, are linked.
        WriteGraph( Graph( "sub",
            "Start Name:string=go start>1.add",
            "AddVariable in_1~value in_2~one out~value added>2.in added>3.load",
            "Output Id:hash=progress",
            "LoadScene Scene:string=harbour Internal:object= loaded>7.in loaded>4.in",
            "Return Id:hash=done",
            "ExternalVariable value:int=0",
            "Variable one:int=1",
            "Return Id:hash=abort" ) );
        // The parent links no output to the return abort; its never-fired start fills the five
        // inputs, then links again to one of them.
        Run( Graph( "parent",
            "Main start>1.go",
            "ExternalGraph Graph:string=sub InternalData:object= value~total value~spare progress>2.print done>3.print",
            "Print Prefix:string=progress= in_text~total",
            "Print Prefix:string=done= in_text~total",
            "Variable total:int=1",
            "Variable spare:int=500",
            "Start Name:string=never start>1.a start>1.b start>1.c start>1.d start>1.go" ) );

        // Trace: total starts at 1, is passed in as value, grows to 2, and progress=2 is printed
        // in this first frame; done waits on the scene load, so it shows only a frame later.
        Frames( 1 );
        // Of two links, the first is used both ways.
        Assert.Contains( "More than one variable link", Log );
        Assert.Contains( "progress=2", Log );
        Assert.DoesNotContain( "done=", Log );
        Frames( 1 );
        Assert.Contains( "done=2", Log );
    }

    [Fact]
    public void SetGraphScriptPutsGraphOnAnotherObjectAndStartsIt()
    {
        // The greeter prints greeted followed by its mark.
        WriteGraph( Graph( "greeter",
            "Main start>1.print",
            "Print Prefix:string=greeted in_text~mark",
            "Variable mark:string=!" ) );
        var target = new GameObject( "target" );
        target.AddComponent<GraphScriptComponent>();
        GraphScriptComponent setter = Run( Graph( "setter",
            "Main start>1.set",
            "SetGraphScript Graph:string=greeter ManualUpdate:bool=false in_object~target done>3.set",
            "ExternalVariable target:object=",
            "SetGraphScript Graph:string=missing ManualUpdate:bool=false in_object~other done>4.print",
            "Print Prefix:string=missing_done in_text~mark",
            "ExternalVariable other:object=",
            "Variable mark:string=!" ) );
        setter.ExternalVariables = new[] { new Processor.ExternalVariable( "target", target ),
                                           new Processor.ExternalVariable( "other", new GameObject( "other" ) ) };

        // The missing graph fails to load and is logged, yet its SetGraphScript still fires done,
        // and the greeter, placed on target's existing component, prints greeted! within the two
        // frames.
        Frames( 2 );
        Assert.Contains( "Failed to instantiate ai with graph missing", Log );
        Assert.Contains( "missing_done!", Log );
        Assert.Contains( "greeted!", Log );
        // The target keeps its one component, which now holds the greeter template.
        Assert.Equal( "greeter", target.GetComponent<GraphScriptComponent>().GraphScript.name );
    }
}
