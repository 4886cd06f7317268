/*
 * Checks that AdDislike passes ShowDislikeDialog and SetDislikeInteractionCallback on to its
 * AndroidJavaObject by capturing the console text of each Java call; Console.Out is restored in a
 * finally block.
 */
using System;
using System.IO;
using ByteDance.Union;
using UnityEngine;
using Xunit;

public class AdDislikeTests
{
    [Fact]
    public void CallsShowAndSetCallbackOnTheJavaObject()
    {
        AdDislike dislike = new AdDislike(new AndroidJavaObject("ad"));
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            dislike.ShowDislikeDialog();
            dislike.SetDislikeInteractionCallback(null);
        }
        finally
        {
            Console.SetOut(console);
        }
        // A null callback still goes over as a DislikeInteractionCallback object, so that type
        // name, not null, is expected.
        Assert.Equal("ad.showDislikeDialog()\nad.setDislikeInteractionCallback(ByteDance.Union.DislikeInteractionCallback)\n", output.ToString());
    }
}
