/*
 * Plays the sample scenes through simulated pad and key input and checks what each scene does
 * frame by frame: cube rotation and colour, zoom and rumble, button focus, and character
 * animation. Input set by a command stays held until another command changes it, so later steps
 * inherit earlier presses.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SampleTests
{
	[Fact]
	public void The_basic_example_spins_with_the_stick_and_tints_with_the_buttons()
	{
		Start.Boot("load BasicExample", "pad 1 LeftStickX 0.6", "frames 1");
		Transform cube = GameObject.Find("Cube").transform;
		// 500 degrees a second times the stick, turning about down.
		Assert.Equal(360 - 500 * 0.6f / 60, cube.eulerAngles.y, 2);
		Assert.Equal(Color.white, cube.GetComponent<Renderer>().material.color);
		Start.Run("pad 1 Action1 1", "frames 1");
		Assert.Equal(new Color(1, 0.5f, 0.5f), cube.GetComponent<Renderer>().material.color);
		Start.Run("pad 1 Action2 1", "frames 1");
		// Each command only adds a press, so Action1 is still held when Action2 goes down.
		Assert.Equal(new Color(0.5f, 0.5f, 0), cube.GetComponent<Renderer>().material.color);
	}

	[Fact]
	public void The_cube_turns_zooms_vibrates_and_takes_the_first_pressed_buttons_colour()
	{
		Start.Boot("load KeyboardAndMouseExample", "pad 1 Action3 1", "pad 1 LeftBumper 1", "pad 1 RightTrigger 1", "pad 1 LeftTrigger 0.25", "frames 30");
		Transform cube = GameObject.Find("Cube").transform;
		// With Action3, LeftBumper and both triggers held from the start, the cube shows blue.
		Assert.Equal(Color.blue, cube.GetComponent<Renderer>().material.color);
		// The target moves 0.75 a frame and stops at 25; the cube catches it.
		Assert.Equal(22.5f, cube.position.z, 3);
		Start.Run("frames 10");
		Assert.Equal(25, cube.position.z, 3);
		// The motors take the trigger values, left 0.25 and right 1.
		Assert.Equal((0.25f, 1f), (Program.Pads[0].leftMotor, Program.Pads[0].rightMotor));

		Start.Run("pad 1 Action3 0", "pad 1 Action1 1", "pad 1 DPadUp 1", "frames 1");
		Assert.Equal(Color.green, cube.GetComponent<Renderer>().material.color);
		// One frame of DPadUp turns the cube 500 / 60 ≈ 8.33 degrees about x.
		Assert.Equal(500 / 60f, cube.eulerAngles.x, 2);
		Start.Run("pad 1 Action1 0", "pad 1 DPadUp 0", "frames 1");
		// With Action1 and DPadUp released, the cube turns magenta.
		Assert.Equal(Color.magenta, cube.GetComponent<Renderer>().material.color);
	}

	[Fact]
	public void The_focus_moves_once_per_push_and_a_held_left_repeats()
	{
		Start.Boot("load InterfaceMovement", "frames 1", "pad 1 DPadRight 1", "frames 1");
		InterfaceMovement.ButtonManager manager = GameObject.Find("Buttons").GetComponent<InterfaceMovement.ButtonManager>();
		Assert.Equal("Button2", manager.focusedButton.name);
		// Holding DPadRight for 30 more frames does not move the focus again, and a stick push of
		// -0.4 does not move it either.
		Start.Run("frames 30", "pad 1 DPadRight 0", "pad 1 LeftStickY -0.4", "frames 2");
		Assert.Equal("Button2", manager.focusedButton.name);
		// Focused buttons fade to full alpha, the others to half; the focus marker glides over.
		Assert.Equal(1, GameObject.Find("Button2").GetComponent<Renderer>().material.color.a);
		Assert.Equal(0.5f, GameObject.Find("Button1").GetComponent<Renderer>().material.color.a);
		Assert.Equal(2, GameObject.Find("Focus").transform.position.x);

		// A stick push of -0.6 moves the focus to Button4.
		Start.Run("pad 1 LeftStickY -0.6", "frames 1", "pad 1 LeftStickY 0", "frames 1");
		Assert.Equal("Button4", manager.focusedButton.name);
		string log = Start.Run("pad 1 DPadLeft 1", "frames 1");
		Assert.Equal("Button3", manager.focusedButton.name);
		log += Start.Run("frames 46");
		// Holding left gives no "!!!" over its first 48 frames, and two appear in the next 10.
		Assert.DoesNotContain("!!!", log);
		log += Start.Run("frames 10");
		Assert.Equal(2, Regex.Matches(log, "!!!").Count);
	}

	[Fact]
	public void The_character_runs_backs_and_jumps_with_its_animations()
	{
		Start.Boot("load GrunkTest", "frames 1");
		GameObject grunk = GameObject.Find("Grunk");
		Animation animation = grunk.GetComponent<Animation>();
		Assert.True(animation.IsPlaying("Idle"));
		Assert.Equal(WrapMode.Loop, animation["Run1"].wrapMode);

		Start.Run("key w 1", "frames 60");
		Assert.True(animation.IsPlaying("Run1"));
		// Running forward covers 5 units in 60 frames, so 5 units a second.
		Assert.Equal(5, grunk.transform.position.z, 1);
		Start.Run("key w 0", "key s 1", "frames 30");
		// Backing plays Run1 at speed -1 and moves back 2.5 in 30 frames.
		Assert.Equal(-1, animation["Run1"].speed);
		Assert.Equal(2.5f, grunk.transform.position.z, 1);
		float height = grunk.transform.position.y;
		Start.Run("key s 0", "key space 1", "frames 30");
		Assert.True(animation.IsPlaying("Jump1"));
		// Each step pushes down 1.25 a second and the jump lifts 5.
		Assert.Equal(0.5f * (5 - 1.25f), grunk.transform.position.y - height, 1);
		Start.Run("key space 0", "frames 1");
		// With space released, one frame is enough to return to Idle.
		Assert.True(animation.IsPlaying("Idle"));
	}
}
