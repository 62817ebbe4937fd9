/*
 * Plays scripted input lines through Program.Run, captures what it prints by swapping Console's
 * output, and checks the screen, sound, ad and level lines that come out. The roll and game
 * helpers build the input, while screens, vector and count pick values back out of the text. The
 * scene list, PlayerPrefs, Input, Time and the console are static and shared, which is why the
 * assembly turns parallel tests off. Each Run starts by clearing the scene and the prefs. Waits
 * are in seconds of game time, at 0.02 s a frame.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job of the game played through the start's scene and input, as a player would.</summary>
public class GameTests
{
	/// <summary>
	/// Sets up two players named Ann and Bob. With ft 1 the help screen does not show (the first
	/// test leaves it out to see the help), and wait 0.1 gives five frames so every Start has run.
	/// </summary>
	const string twoPlayers = "mode two\npref playername Ann\npref opponentname Bob\npref ft 1\nload\nwait 0.1\n";
	/// <summary>
	/// A 300 pixel upward drag, which Program.press moves in ceil(300 / 25) = 12 steps of one frame
	/// each. The drag's y is used as given, while a tap's y is flipped.
	/// </summary>
	const string flick = "drag 640 100 640 400\n";
	const string all = "1 2 3 4 5 6 7 8 9 10";

	/// <summary>A roll, its result, the board closed and the next roll allowed; seen adds a screen while the pop-up grows.</summary>
	static string roll (string pins, bool drag = true, bool seen = false)
	{
		// One roll after the drag: 3 s of rolling, the hit or end event, then 4 s for the pop-up
		// (split 1.5 + 2.5 when seen, so the screen falls mid-way). Then comes the tap that closes
		// the board and 1.2 s, longer than the one second before the next roll is allowed.
		return (drag ? flick : "") + "wait 3\n" + (pins == "" ? "end" : "hit " + pins) + (seen ? "\nwait 1.5\nscreen\nwait 2.5" : "\nwait 4") + "\ntap 640 400\nwait 1.2\n";
	}

	static string play (string input)
	{
		// The console stays redirected after the test, and each call to play sets it anew.
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Program.Run(new StringReader(input));
		return output.ToString();
	}

	/// <summary>What each screen event printed, with the lines that follow it.</summary>
	static string[] screens (string output)
	{
		// Element 0 is what came before the first screen and is dropped. Each later element runs
		// up to the next screen, so it also holds the sound, ad and level lines printed in
		// between.
		return output.Split("screen: ").Skip(1).ToArray();
	}

	static Vector3 vector (string screen, string label)
	{
		// Groups.Values starts with the whole match, hence Skip(1). A label that is missing leaves
		// v empty, and v[0] then throws.
		float[] v = Regex.Match(screen, label + @" \(([-\d.]+), ([-\d.]+), ([-\d.]+)\)").Groups.Values.Skip(1).Select(g => float.Parse(g.Value)).ToArray();
		return new Vector3(v[0], v[1], v[2]);
	}

	static int count (string output, string line)
	{
		// Only whole lines equal to line are counted, so "sound: ballrun" counts the rolls
		// started.
		return output.Split('\n').Count(l => l == line);
	}

	/// <summary>A whole game: each player's frames 1 to 9 as given, then their last frames; the computer's rolls need no drag.</summary>
	static string game (string mode, string frame1, string frame2, string last1, string last2)
	{
		// Frames 1 to 9 alternate between the players, frame1 for player one and frame2 for player
		// two, nine times each.
		string input = twoPlayers.Replace("mode two", mode);
		for (int i = 0; i < 9; i++)
			input += frame1 + frame2;
		return input + last1 + last2 + "wait 3\nscreen\n";
	}

	[Fact]
	public void start_shows_the_help_until_a_tap_stores_ft_and_puts_player_one_up ()
	{
		// No ft pref is set here, so the help shows. The tap dismisses it, and the reload shows
		// that the tap stored the pref.
		string[] s = screens(play("mode two\nload\nwait 0.1\nscreen\ntap 640 400\nwait 0.1\nscreen\nload\nwait 0.1\nscreen\n"));
		Assert.StartsWith("[dark] [help_bg] <LabelStyle> <pause> [score_bg_left_wari] [score_bg_rite]", s[0]);
		Assert.Contains("\"FRAME : 1\"", s[0]);
		Assert.Contains("ball: (-805.0, 10.0, -1050.0) moving (0.0, 0.0, 0.0)", s[0]);
		Assert.Contains("pins standing: 1 2 3 4 5 6 7 8 9 10", s[0]);
		Assert.DoesNotContain("[help_bg]", s[1]);
		Assert.DoesNotContain("[help_bg]", s[2]);
	}

	[Theory]
	[InlineData("drag 640 100 840 400", 1)]
	[InlineData("drag 640 100 440 400", -1)]
	public void an_upward_flick_rolls_the_ball_and_swings_it_to_the_side_of_the_drag (string drag, int side)
	{
		string output = play(twoPlayers + drag + "\nwait 2\nscreen\n");
		// The sign of the velocity's x follows the drag's x offset: +200 gives a positive value
		// and -200 a negative one.
		Vector3 velocity = vector(output, "moving");
		Assert.Contains("sound: ballrun", output);
		Assert.True(velocity.z > 700);
		Assert.Equal(side, Math.Sign(velocity.x));
	}

	[Theory]
	[InlineData("drag 640 100 640 200", 0)]
	[InlineData("drag 640 50 640 750", 0)]
	[InlineData("drag 640 400 640 100", 0)]
	[InlineData("key Escape\ndrag 640 100 640 400", 0)]
	[InlineData(flick + "wait 1\n" + flick, 1)]
	public void short_long_downward_paused_or_second_drags_roll_nothing (string input, int rolls)
	{
		// The cases, in order: a 100 pixel drag, a 700 pixel drag, a downward drag, a drag made
		// while paused, and a second flick one second into the first roll, where only the first
		// flick rolls.
		Assert.Equal(rolls, count(play(twoPlayers + input + "\nwait 1\n"), "sound: ballrun"));
	}

	[Fact]
	public void tilt_moves_the_rolling_ball_sideways_only_while_tilt_is_on ()
	{
		string tilted = play(twoPlayers.Replace("mode two", "mode two tilt") + "tilt 0.5\n" + flick + "wait 1\nscreen\n");
		string straight = play(twoPlayers + "tilt 0.5\n" + flick + "wait 1\nscreen\n");
		// The ball starts at x = -805, so with tilt on it must move at least 65 units within the
		// second. Without tilt it stays at -805 to one decimal.
		Assert.True(vector(tilted, "ball:").x > -740);
		Assert.Equal(-805, vector(straight, "ball:").x, 1);
	}

	[Fact]
	public void the_pins_hit_are_counted_in_a_pop_up_then_the_board_opens ()
	{
		// The hit of 2 1 3 topples three pins, with pin 2 taking the collision. The pop-up then
		// ends with the count-3 image, and the gutter roll's pop-up in s[2] still ends with that
		// image.
		string output = play(twoPlayers + flick + "wait 3\nhit 2 1 3\nwait 1.5\nscreen\nwait 2.5\nscreen\n" + "tap 640 400\nwait 1.2\n" + roll("", seen: true));
		string[] s = screens(output);
		Assert.Equal(1, count(output, "sound: hitss"));
		Assert.EndsWith("[PinCountTextures3]", s[0].Split('\n')[0]);
		Assert.Contains("pins standing: 4 5 6 7 8 9 10", s[0]);
		Assert.StartsWith("[dark] <LabelStyle> [sc1_star] [Score2Background] \"Ann\" \"Bob\" \"3\" \"0\" \"3\"", s[1]);
		Assert.EndsWith("[PinCountTextures3]", s[2].Split('\n')[0]);
	}

	[Fact]
	public void a_tap_closes_the_board_and_the_next_roll_is_allowed_a_second_later ()
	{
		string output = play(twoPlayers + flick + "wait 3\nhit 1\nwait 4\ntap 640 400\nwait 0.5\n" + flick + "wait 0.1\nscreen\nwait 0.5\n" + flick + "wait 0.1\n");
		Assert.DoesNotContain("[dark]", screens(output)[0]);
		Assert.Equal(2, count(output, "sound: ballrun"));
	}

	[Fact]
	public void a_strike_or_a_second_roll_ends_the_frame_and_the_turn_passes ()
	{
		string input = twoPlayers + flick + "wait 3\nhit " + all + "\nwait 1.5\nscreen\nwait 2.5\ntap 640 400\nwait 1.2\nscreen\n" + roll("1") + roll("2 3") + "screen\n";
		string[] machine = screens(play(input.Replace("mode two", "mode two machine")));
		string[] s = screens(play(input));
		Assert.Contains("pins standing: 1 2 3 4 5 6 7 8 9 10", s[0]);
		// The pinsetter starts at y = 151 and is below 140 after the strike, and in machine mode
		// it is at a lower z.
		Assert.True(vector(s[0], "pinsetter:").y < 140);
		Assert.True(vector(machine[0], "pinsetter:").z < vector(s[0], "pinsetter:").z);
		// After Ann's strike the turn passes to Bob. His rolls of 1 and then 2 3 give him 3 in
		// frame 1, and frame 2 starts.
		Assert.StartsWith("<pause> [score_bg_left] [score_bg_rite_wari] \"Ann\" \"Bob\" \"10\" \"0\" [frame_bg] \"FRAME : 1\"", s[1]);
		Assert.StartsWith("<pause> [score_bg_left_wari] [score_bg_rite] \"Ann\" \"Bob\" \"10\" \"3\" [frame_bg] \"FRAME : 2\"", s[2]);
		Assert.Contains("\"Player 1\" \"Player 2\"", play(twoPlayers.Replace("mode two", "mode practice") + "screen\n"));
	}

	[Fact]
	public void strike_and_spare_bonuses_are_added_to_the_totals ()
	{
		// Ann scores a strike, then 3 + 4, then 0 + 0, so 17 + 7 + 0 = 24. Bob scores 0 + 0, then
		// 7 + 3 for a spare with a bonus of 5, then 5 + 0, so 0 + 15 + 5 = 20.
		string output = play(twoPlayers + roll(all, seen: true) + roll("") + roll("") + roll("1 2 3") + roll("4 5 6 7")
			+ roll("1 2 3 4 5 6 7") + roll("8 9 10", seen: true) + roll("") + roll("") + roll("1 2 3 4 5") + roll("") + "screen\n");
		string[] s = screens(output);
		Assert.EndsWith("[strike]", s[0].Split('\n')[0]);
		Assert.EndsWith("[spare]", s[1].Split('\n')[0]);
		Assert.Contains("\"Ann\" \"Bob\" \"24\" \"20\" [frame_bg] \"FRAME : 4\"", s[2]);
	}

	[Fact]
	public void a_won_game_ends_with_the_winner_clap_banner_and_its_buttons ()
	{
		string strike = roll(all), gutter = roll("") + roll("");
		// Ann rolls twelve strikes for 300. Bob takes 1 and 0 in frames 1 to 9 for 9 points, then
		// 9, the spare pin 10 and a bonus of 5 in the tenth for 15, so 24. After Escape the
		// game-over screen stays, and the tap at 800, 450 loads the game again.
		string output = play(game("mode two", strike, roll("1") + roll(""), strike + strike + strike, roll("1 2 3 4 5 6 7 8 9") + roll("10") + roll("1 2 3 4 5", seen: true))
			+ "key Escape\nwait 0.1\nscreen\ntap 800 450\nwait 0.1\n");
		string[] s = screens(output);
		Assert.Contains("\"Ann\" \"Bob\" \"300\" \"24\"", s[s.Length - 3]);
		Assert.StartsWith("[dark] [gameover] \"Ann WINS\" <mmenu> <restart>", s[s.Length - 2]);
		Assert.Contains("sound: go_clap\nad: ShowBannerAtTop", output);
		Assert.DoesNotContain("CompleteAd", output);
		Assert.StartsWith("[dark] [gameover]", s[s.Length - 1]);
		Assert.EndsWith("ad: HideBanner\nlevel: game loads\n", output);
		// In an all-gutter game the tap at 500, 450 asks for level 0.
		Assert.EndsWith("level: 0 (the menu) is asked for; it is not part of this project\n", play(game("mode two", gutter, gutter, gutter, gutter) + "tap 500 450\nwait 0.1\n"));
	}

	[Fact]
	public void a_drawn_game_after_last_frame_bonus_rolls_says_draw ()
	{
		// Each player's tenth frame is a strike with bonus rolls of 3 and 4, so 10 + 3 + 4 = 17.
		// Every other frame is a gutter, which gives 17 to 17.
		string last = roll(all) + roll("1 2 3") + roll("4 5 6 7"), gutter = roll("") + roll("");
		string[] s = screens(play(game("mode two", gutter, gutter, last, last.Replace("wait 4\n", "wait 1.5\nscreen\nwait 2.5\n"))));
		Assert.Contains("\"Ann\" \"Bob\" \"17\" \"17\"", s[s.Length - 2]);
		Assert.StartsWith("[dark] [gameover] \"GAME DRAW...\"", s[s.Length - 1]);
	}

	[Fact]
	public void against_the_computer_the_player_flicks_and_the_computer_rolls_by_itself ()
	{
		// A 150 pixel drag rolls in two-player mode but rolls nothing in ai mode with tilt 0.5
		// set.
		const string six = "drag 640 100 640 250\nwait 1\n";
		Assert.Equal(1, count(play(twoPlayers + six), "sound: ballrun"));
		string ai = twoPlayers.Replace("mode two", "mode ai") + "tilt 0.5\n";
		Assert.Equal(0, count(play(ai + six), "sound: ballrun"));
		string output = play(ai + flick + "wait 1\nscreen\nwait 2\nhit 1\nwait 4\ntap 640 400\nwait 1.2\n" + roll("2") + "wait 1\nscreen\n");
		string[] s = screens(output);
		Assert.Equal(3, count(output, "sound: ballrun"));
		Assert.True(vector(s[0], "ball:").x > -740);
		Vector3 at = vector(s[1], "ball:"), velocity = vector(s[1], "moving");
		Assert.True(velocity.z > 700);
		// The cross product of the ball's offset from its start (-805, -1050) and its velocity in
		// x and z stays near zero. So the computer's ball is on the straight line from its start
		// along its velocity, while the player's tilted ball in s[0] drifted.
		Assert.InRange((at.x + 805) * velocity.z - velocity.x * (at.z + 1050), -1000, 1000);
		// A whole game against the computer that the player wins ends on the gamewin screen, and
		// the computer's rolls take no drag.
		Assert.StartsWith("[dark] [gamewin] <mmenu> <restart>", screens(play(game("mode ai", roll(all), roll("", false) + roll("", false), roll(all) + roll(all) + roll(all), roll("", false) + roll("", false)))).Last());
	}

	[Fact]
	public void pause_stops_time_until_escape_or_resume ()
	{
		// Escape half a second into the roll pauses the game, and a flick while paused neither
		// moves the ball nor starts a roll. Escape again resumes it, after which the tap at 100,
		// 200 pauses again and the tap at 900, 400 resumes.
		string output = play(twoPlayers + flick + "wait 0.5\nkey Escape\nwait 0.1\nscreen\n" + flick + "wait 1\nscreen\nkey Escape\nwait 0.1\nscreen\n"
			+ "tap 100 200\nwait 0.1\nscreen\ntap 900 400\nwait 0.1\nscreen\n");
		string[] s = screens(output);
		Assert.Contains("ad: CompleteAd_Unity_Admob_Applovin_StartAppIntertitial", output);
		Assert.StartsWith("[dark] [gamepaused] <mmenu> <restart> <resume>", s[0]);
		Assert.Equal(vector(s[0], "ball:"), vector(s[1], "ball:"));
		Assert.Equal(1, count(output, "sound: ballrun"));
		Assert.StartsWith("<pause>", s[2]);
		Assert.Contains("ad: PauseAd_Unity_Heyzapp_admob_applovin_Startapp", s[2]);
		Assert.StartsWith("[dark] [gamepaused]", s[3]);
		Assert.StartsWith("<pause>", s[4]);
		Assert.Contains("ad: HideBanner", s[3]);
	}

	[Fact]
	public void the_tween_camera_goes_down_the_lane_and_back_and_delaycam_lifts_it ()
	{
		string[] s = screens(play(twoPlayers + "screen\nsend changecam\n" + flick + "wait 7\nscreen\nend\nwait 4\ntap 640 400\nwait 2.1\nscreen\n"
			+ "send changecam\n" + flick + "wait 0.1\nscreen\nsend delaycam\nwait 0.1\nscreen\n"));
		// After changecam the camera tweens down the lane, with follow off and the mini view
		// widened from 0.2 to 0.3. After the roll it is back at its start. Following the second
		// changecam its y is 70, and delaycam takes it back to 95.
		Assert.Contains("camera: (-817.0, 95.0, -1180.0), follow on, mini view 0.2", s[0]);
		Assert.Contains("camera: (-804.0, 248.0, 900.0), follow off, mini view 0.3", s[1]);
		Assert.Contains("camera: (-817.0, 95.0, -1180.0), follow off", s[2]);
		Assert.Contains("camera: (-805.0, 70.0, -1180.0)", s[3]);
		Assert.Contains("camera: (-805.0, 95.0, -1180.0)", s[4]);
	}

	[Fact]
	public void the_ball_bar_and_buttons_hide_while_a_roll_is_under_way ()
	{
		// The ball bar shows only after showballselectiondown. A roll hides every button, and they
		// come back after the roll ends.
		string[] s = screens(play(twoPlayers + "screen\nsend showballselectiondown\nwait 0.1\nscreen\n" + flick + "wait 0.1\nscreen\nwait 2\nend\nwait 1.2\nscreen\n"));
		Assert.Contains("buttons: cambtn changeball\n", s[0]);
		Assert.Contains("buttons: cambtn changeball ballselection\n", s[1]);
		Assert.Contains("buttons: \n", s[2]);
		Assert.Contains("buttons: cambtn changeball\n", s[3]);
	}

	[Fact]
	public void sound_off_plays_no_sound ()
	{
		Assert.DoesNotContain("sound:", play(twoPlayers + "pref sound 1\n" + roll("1 2")));
	}

	[Theory]
	[InlineData(1, true)]
	[InlineData(0, false)]
	public void music_toggle_mutes_the_music_when_music_is_off (int music, bool muted)
	{
		// Runs one frame without Program.Run: the new object joins the static scene and gets its
		// Start. Music 1 mutes the source, and 0 leaves it playing.
		PlayerPrefs.SetInt("music", music);
		GameObject g = new GameObject("music");
		AudioSource source = g.AddComponent<AudioSource>();
		g.AddComponent<MusicToggle>();
		Engine.frame();
		Assert.Equal(muted, source.mute);
		// Takes the object out of the shared static scene again.
		UnityEngine.Object.Destroy(g);
	}
}
