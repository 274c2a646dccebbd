/*
 * Scripts play-throughs of the menu, the talks, the hat and the quests. Each test builds a scene,
 * places the Player beside a speaker, and steps frames and Submit presses. It then checks speech
 * text, box colours, positions and the quest states kept as PlayerPrefs integers. Setting a key
 * directly jumps a quest to the state a check needs, and Frames(60) between talks covers the
 * one-second wait after each one.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class TalkTests : GameTest
{
    [Fact]
    public void MenuSavesTheLanguageLoadsTheWorldAndTheCoverFades()
    {
        Scenes.Menu();
        Frames(1);
        Assert.True(PlayerPrefs.HasKey("Language"));
        Find("Menu").GetComponent<Menu>().Ru();
        Assert.Equal(1, PlayerPrefs.GetInt("Language"));
        Assert.Null(Find("Menu"));
        // At 1/60 second a frame, the cover is still up half a second after the world loads and
        // gone 65 frames in, a little over a second.
        Frames(30);
        Assert.NotNull(Find("Cover"));
        Frames(35);
        Assert.Null(Find("Cover"));
    }

    [Fact]
    public void TalkShowsTheLinesInTheBoxColourFreesThePlayerAndWaitsASecond()
    {
        Scenes.World();
        Put("Player", -8, 1, 6);
        Frames(2);
        Assert.Equal("Talk", Shown("InteractBox"));
        // Stepping six units away removes the prompt, so it shows only while the player is near
        // the speaker.
        Put("Player", -8, 1, 0);
        Frames(1);
        Assert.Null(Find("InteractBox"));
        Put("Player", -8, 1, 6);
        Frames(1);
        Submit();
        Assert.Null(Find("InteractBox"));
        Assert.Equal("Hello, little pony.", Shown("SpeechBox"));
        Assert.Equal(new Color(1, 0.9f, 0.5f), Find("SpeechBox").GetComponent<Image>().color);
        // Ten frames of holding forward during the talk leave the player at (-8,1,6), so movement
        // is blocked while the box is open.
        Frames(10, "Vertical=1");
        Near(new Vector3(-8, 1, 6), At("Player"));
        Submit(2);
        Assert.Null(Find("SpeechBox"));
        // A press right after the talk closes opens nothing, which is the one-second wait.
        Submit();
        Assert.Null(Find("SpeechBox"));
        // Once free, 12 frames (0.2 s) cover one unit, a walking speed of 5 units a second.
        Frames(12, "Vertical=-1");
        Near(new Vector3(-8, 1, 5), At("Player"));
        Put("Player", -8, 1, 6);
        PlayerPrefs.SetInt("Language", 1);
        Frames(60);
        Submit();
        Assert.Equal("Здравствуй, пони.", Shown("SpeechBox"));
    }

    [Fact]
    public void PlayerWalksByTheAxesAndFire1UsesTheHat()
    {
        Scenes.World();
        // One second at Horizontal 1 and Vertical -0.5 gives x = 5 and z = 5 × -0.5 = -2.5, the
        // axis values times 5 units a second.
        Frames(60, "Horizontal=1", "Vertical=-0.5");
        Near(new Vector3(5, 1, -2.5f), At("Player"));
        Frames(1, "Fire1");
        Near(At("HatPosition"), At("Arrow"));
    }

    [Fact]
    public void HatUsesTheAbilityOfEachQuestStateInOrderAndFallsBackToAParasprite()
    {
        Scenes.World();
        Frames(1);
        var hat = Find("Player").GetComponent<UseHat>();
        // Applies the arrow's rotation to +z to get its forward direction, and compares that with
        // the unit vector from HatPosition to the goal.
        void PointsAt(string goal) => Near((At(goal) - At("HatPosition")).normalized, Find("Arrow").transform.rotation * new Vector3(0, 0, 1));
        hat.Use();
        Near(At("HatPosition"), At("Arrow"));
        PointsAt("Twi");
        // With Twi at 2, the arrow is expected back at the origin and CloudBurst fires at the hat
        // instead, with both its particles and sound playing.
        PlayerPrefs.SetInt("Twi", 2);
        hat.Use();
        Near(Vector3.zero, At("Arrow"));
        Near(At("HatPosition"), At("CloudBurst"));
        Assert.True(Find("CloudBurst").GetComponent<ParticleSystem>().isPlaying && Find("CloudBurst").GetComponent<AudioSource>().isPlaying);
        PlayerPrefs.SetInt("Twi", 3);
        PlayerPrefs.SetInt("Mage", 1);
        PlayerPrefs.SetInt("MageMaze", 2);
        hat.Use();
        PointsAt("MageActor");
        Near(Vector3.zero, At("ControlPad"));
        PlayerPrefs.SetInt("Ice", 2);
        Put("Player", 150, 1, 0);
        hat.Use();
        PointsAt("ThePit");
        Near(At("HatPosition"), At("ControlPad"));
        // Each later case clears every key first, so the result depends only on the keys set just
        // before it.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("Gramophone", 5);
        Put("Player", 3, 1, 0);
        hat.Use();
        // The player stands at (3,1,0), and PitchPad is expected on the ground beneath, at
        // (3,0,0).
        Near(new Vector3(3, 0, 0), At("PitchPad"));
        PlayerPrefs.DeleteAll();
        hat.Use();
        Near(At("HatPosition"), At("ParaspriteFly(Clone)"));
    }
}

public class QuestTests : GameTest
{
    [Fact]
    public void TwiQuestGoesFromFirstMeetToTheToken()
    {
        Scenes.World();
        // Standing at (0,1,6) faces Twi. Two presses finish the first meeting and set Twi to 1,
        // and one more jumps the state to 3.
        Put("Player", 0, 1, 6);
        Frames(2);
        Submit(2);
        Assert.True(Find("FirstPinkie").GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("Twi"));
        Submit();
        Assert.Equal(3, PlayerPrefs.GetInt("Twi"));
        Assert.NotNull(Find("Book"));
        // The Book is gone within 28 frames, under half a second, and by then Twi's agent is
        // enabled.
        Frames(28);
        Assert.Null(Find("Book"));
        Assert.True(Find("Twi").GetComponent<NavMeshAgent>().enabled);
        Submit();
        Frames(60);
        Submit(3);
        Assert.True(Find("Twi").GetComponent<Animator>().GetBool("Run"));
        // After 200 frames Twi has stopped running and stands 2.4 to 2.5 units from Goal, so her
        // agent halts short of it.
        Frames(200);
        Assert.False(Find("Twi").GetComponent<Animator>().GetBool("Run"));
        Assert.InRange(Vector3.Distance(At("Twi"), At("Goal")), 2.4f, 2.5f);
        // (0,1,19) is inside TwiTrigger, and entering it sets Gramophone to 1.
        Put("Player", 0, 1, 19);
        Frames(1);
        Assert.Equal(1, PlayerPrefs.GetInt("Gramophone"));
        Submit(3);
        Assert.Equal(2, PlayerPrefs.GetInt("Gramophone"));
        Frames(60);
        Submit(2);
        // The Token is expected 2 units along x from Twi once Mage becomes 1.
        Near(At("Twi") + new Vector3(2, 0, 0), At("Token(Clone)"));
        Assert.Equal(1, PlayerPrefs.GetInt("Mage"));
    }

    [Fact]
    public void EndSpeechLeadsToTheEndThanksAndQuitScreens()
    {
        Scenes.World();
        Frames(1);
        Find("Twi").GetComponent<Twi>().EndSpeech();
        Assert.Equal("The music is back!", Shown("SpeechBox"));
        Submit(2);
        Assert.True(Find("EndPinkie").GetComponent<ParticleSystem>().isPlaying);
        // The screens come in order: End within 125 frames, Tnx after 300 more (5 s), then Quit
        // after 300 more.
        Frames(125);
        Assert.NotNull(Find("End"));
        Frames(300);
        Assert.NotNull(Find("Tnx"));
        Frames(300, "Vertical=1");
        Assert.NotNull(Find("Quit"));
        // Five seconds of holding forward leave the player at (0,1,0), so the end screens block
        // walking.
        Near(new Vector3(0, 1, 0), At("Player"));
    }

    [Fact]
    public void CelestiaMiaCyclesHerColoursAndFetchesTwi()
    {
        Scenes.World();
        Put("Player", 0, 1, 6);
        Frames(2);
        // Four presses finish Twi's first talk before Celestia at (-8,1,6) is spoken to.
        Submit(4);
        Put("Player", -8, 1, 6);
        Frames(60);
        Submit(2);
        Assert.Equal("I will call Twi.", Shown("SpeechBox"));
        Frames(10);
        Assert.True(Find("Twi").GetComponent<Animator>().GetBool("Run"));
        Assert.True(Find("Twi").GetComponent<SpriteRenderer>().flipX);
        Color.RGBToHSV(Find("Title").GetComponent<TMPro.TMP_Text>().color, out var before, out _, out _);
        Frames(6);
        Color.RGBToHSV(Find("Title").GetComponent<TMPro.TMP_Text>().color, out var after, out _, out _);
        // Six frames, a tenth of a second, add 0.1 to the title's hue, wrapping past 1: from 0.95
        // the hue goes to 0.05.
        Assert.Equal((before + 0.1f) % 1, after, 0.01f);
    }

    [Fact]
    public void MageSleepsWakesOnItsLineAndOffersNoTalkOnceTheMazeHasBegun()
    {
        Scenes.World();
        Put("Player", 8, 1, 6);
        Frames(2);
        Submit();
        Assert.Equal("Zzz...", Shown("SpeechBox"));
        Submit();
        PlayerPrefs.SetInt("Mage", 2);
        Frames(60);
        // With Mage at 2, the first press after the wait leaves MageMaze at 0. The maze begins
        // only on the next line, which sets it to 1.
        Submit();
        Assert.Equal(0, PlayerPrefs.GetInt("MageMaze"));
        Submit();
        Assert.Equal("Guide my picture.", Shown("SpeechBox"));
        Assert.Equal(1, PlayerPrefs.GetInt("MageMaze"));
        Submit();
        Frames(60);
        Submit();
        Assert.Equal("Use Left and Up.", Shown("SpeechBox"));
        Submit();
        PlayerPrefs.SetInt("MageMaze", 2);
        Put("Player", 8, 1, 0);
        Frames(60);
        Put("Player", 8, 1, 6);
        Frames(1);
        // With MageMaze at 2, coming back within reach shows no talk prompt, yet ActivateSpeech
        // still gives the help line.
        Assert.Null(Find("InteractBox"));
        Find("MageActor").GetComponent<Mage>().ActivateSpeech();
        Assert.Equal("Help me out!", Shown("SpeechBox"));
    }

    [Fact]
    public void TriggersCountThePlayerOnlyAndQuitClearsTheSavedState()
    {
        Scenes.World();
        Frames(1);
        var check = Find("TwiTrigger").GetComponent<TriggerCheck>();
        // Twi standing where the player will stand sets nothing, because the trigger responds to
        // the player only.
        Put("Twi", 0, 1, 20);
        Frames(2);
        Assert.False(check.isTrigged);
        Put("Player", 0, 1, 19);
        Frames(1);
        Assert.True(check.isTrigged);
        Assert.Equal(1, PlayerPrefs.GetInt("Gramophone"));
        Application.Quit();
        Assert.False(PlayerPrefs.HasKey("Twi"));
    }
}
