/*
 * Drives the mage's sliding-picture maze and the world's moving parts with the same frame
 * stepping. The picture is Wall1's material, and its mainTextureOffset is the state the buttons
 * change and the walls check. Solving a wall moves that same material to the next wall and
 * advances MageMaze, then Ice. MotionTests check falling, the follow camera, the hideable cube and
 * the pony body.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MazeTests : GameTest
{
    /// <summary>
    /// Loads the world, stands the player at (6.67,1,-8), and solves the first walls walls by
    /// writing each goal offset for a frame. walls runs from 0 to 4, the length of the goal list.
    /// </summary>
    private static Material Picture(int walls)
    {
        Scenes.World();
        Frames(1);
        var picture = Find("Wall1").GetComponent<Renderer>().material;
        Put("Player", 6.67f, 1, -8);
        Frames(1);
        foreach (var goal in new[] { new Vector2(-1.27f, -1.24f), new Vector2(-1.26f, -0.86f), new Vector2(-1.28f, 0.31f), new Vector2(0.44f, -0.77f) }[..walls])
        {
            picture.mainTextureOffset = goal;
            Frames(1);
        }
        return picture;
    }

    [Fact]
    public void ButtonsMoveThePictureWrapAtTheEdgeAndOpenTheNextWallOnlyAtItsGoal()
    {
        var picture = Picture(0);
        Frames(10);
        // Ten frames at this spot lower x by 1/120 each, half a unit a second: 0.21 - 10/120 ≈
        // 0.127.
        Assert.Equal(0.21 - 10 / 120.0, picture.mainTextureOffset.x, 0.001);
        picture.mainTextureOffset = new Vector2(-1.549f, 0.18f);
        Frames(1);
        // Stepping on from -1.549 takes x past its low edge, and it wraps to exactly 0.54.
        Assert.Equal(0.54f, picture.mainTextureOffset.x);
        Put("Player", 10.67f, 1, -8);
        Frames(1);
        picture.mainTextureOffset = new Vector2(-1.27f, -1.569f);
        Frames(1);
        // The button at x 10.67 moves y instead, and y wraps the same way, from -1.569 to 0.53.
        Assert.Equal(0.53f, picture.mainTextureOffset.y);
        Assert.NotNull(Find("Teleport1"));
        // (-1.27,-1.1) lies near the first goal (-1.27,-1.24). Reaching it turns Wall1 to Void,
        // moves the picture to Wall2, swaps Teleport1 for Teleport2 and sets MageMaze to 2.
        picture.mainTextureOffset = new Vector2(-1.27f, -1.1f);
        Frames(1);
        Assert.Equal("Void", Find("Wall1").GetComponent<Renderer>().material.name);
        Assert.Same(picture, Find("Wall2").GetComponent<Renderer>().material);
        Assert.Null(Find("Teleport1"));
        Assert.NotNull(Find("Teleport2"));
        Assert.Equal(2, PlayerPrefs.GetInt("MageMaze"));
    }

    [Fact]
    public void MageAsksForHelpAfterTheThirdWallAndANumgetOpensTheFourth()
    {
        var picture = Picture(3);
        Put("Player", 0, 1, 0);
        // 605 frames, just over 10 seconds, away from the maze bring the mage's call for help.
        Frames(605);
        Assert.Equal("Help me out!", Shown("SpeechBox"));
        // A Numget-tagged collider made by the test sits on Up. With an offset near the fourth
        // goal (0.44,-0.77), the fourth wall opens: an IceBlock appears and MageMaze becomes 3.
        var numget = new GameObject("Numget") { tag = "Numget" };
        numget.AddComponent<Collider>();
        numget.transform.position = At("Up");
        picture.mainTextureOffset = new Vector2(0.44f, -0.7f);
        Frames(2);
        Assert.NotNull(Find("IceBlock(Clone)"));
        Assert.Equal(3, PlayerPrefs.GetInt("MageMaze"));
    }

    [Fact]
    public void IceBlockGoesThroughItsStatesInOrderAndGivesTheDiscInThePit()
    {
        Picture(4);
        Frames(1);
        Assert.Equal(1, PlayerPrefs.GetInt("Ice"));
        Put("Player", 8, 1, -12);
        Frames(1);
        Submit(2);
        Assert.Equal(2, PlayerPrefs.GetInt("Ice"));
        Frames(60);
        Submit();
        Assert.Equal("Push me into the pit.", Shown("SpeechBox"));
        Submit();
        // Putting the block at (0,0,-14), in the pit, sets Ice to 3, and the final talk later
        // leaves the Disc 3 units above that spot.
        Put("IceBlock(Clone)", 0, 0, -14);
        Frames(1);
        Assert.Equal(3, PlayerPrefs.GetInt("Ice"));
        Put("Player", 0, 1, -12);
        Frames(60);
        Submit(2);
        Assert.Equal(4, PlayerPrefs.GetInt("Ice"));
        Frames(60);
        Submit();
        Near(new Vector3(0, 3, -14), At("Disc(Clone)"));
    }
}

public class MotionTests : GameTest
{
    [Fact]
    public void FallingPutsWhateverStaysInItsVolumeBack()
    {
        Scenes.World();
        Frames(1);
        Put("Player", 5, -18, 5);
        Frames(2);
        // Dropped to (5,-18,5), the player is back at (0,1,0) within two frames.
        Near(new Vector3(0, 1, 0), At("Player"));
    }

    [Fact]
    public void FollowerKeepsItsOffsetOrEasesByDeltaTimeAndCopiesTheRotation()
    {
        Scenes.World();
        Frames(12, "Horizontal=1");
        // After 12 frames of walking, the camera is exactly 7 up and 8 behind the player, so
        // without deltaTime easing it keeps a fixed offset.
        Near(At("Player") + new Vector3(0, 7, -8), At("Camera"));
        // Engine.Set fills the follower's fields by name, so it follows the Player, eases by
        // deltaTime and copies rotation.
        var follower = Engine.Set(new GameObject("Follower").AddComponent<FollowObject>(), "FollowTo", Find("Player").transform, "useDeltaTime", true, "andRotation", true);
        Find("Player").transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
        Frames(1);
        // Starting at the origin, one frame moves the follower a sixth of the way to the player.
        // At a deltaTime of 1/60 that is an easing rate of 10 per second.
        Near(At("Player") * (1 / 6f), At("Follower"));
        Assert.Equal(Find("Player").transform.rotation, follower.transform.rotation);
    }

    [Fact]
    public void HideableShrinksToNothingOnAAndGrowsBackOnDInADebugBuildOnly()
    {
        Scenes.Pony();
        var cube = Find("Cube").GetComponent<MeshHideable>();
        Frames(1, "A");
        Frames(40);
        Assert.True(cube.IsHide());
        Assert.Equal(0, cube.transform.localScale.y);
        // Hidden, the cube has height scale 0 and y 0. Shown again it has scale 1 and y 0.5, half
        // its height.
        Near(new Vector3(3, 0, 0), At("Cube"));
        Frames(1, "D");
        Assert.False(cube.IsHide());
        Frames(40);
        Assert.Equal(1, cube.transform.localScale.y);
        Near(new Vector3(3, 0.5f, 0), At("Cube"));
        Debug.isDebugBuild = false;
        Frames(1, "A");
        // The flag is static and outlives this test, so it is set back to true right after the one
        // ignored press.
        Debug.isDebugBuild = true;
        Frames(40);
        Assert.False(cube.IsHide());
    }

    [Fact]
    public void PonyHoversJumpsTurnsChangesPaceAndPrintsItsSpeed()
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        Scenes.Pony();
        var body = Find("Pony").GetComponent<Rigidbody>();
        Frames(120);
        Assert.InRange(At("Pony").y, 0.5f, 2f);
        Frames(1, "Space");
        Assert.True(body.linearVelocity.y > 4);
        Frames(30, "Horizontal=1");
        // Half a second of Horizontal turns ForwardPoint to a yaw of 90 degrees.
        Assert.Equal(90, Find("ForwardPoint").transform.rotation.eulerAngles.y, 0.01);
        var walk = body.linearVelocity.x;
        Frames(30, "Horizontal=1", "LeftShift");
        // With LeftShift held, x velocity rises by more than three walking speeds, to over four
        // times the walk.
        Assert.True(body.linearVelocity.x - walk > 3 * walk);
        Console.SetOut(console);
        // The last console line is expected to hold the frame count and the body's speed,
        // separated by a space.
        Assert.EndsWith($"{Time.frameCount} {body.linearVelocity.magnitude}{Environment.NewLine}", output.ToString());
    }
}
