/*
 * Audio ids for lobby music and in-game effects, with static helpers that play or stop them
 * through AudioController. Every member is static, so callers use the class directly without any
 * instance of the MonoBehaviour. Lobby music is started and stopped by the same id, so the pair
 * must keep using one constant.
 */
using UnityEngine;

public class MWSoundManager : MonoBehaviour
{
	// Background Music
	public static readonly string mw_stack_lobby_amb_loop = "mw_stack_lobby_amb_loop";
	
	// Sfx
	public static readonly string mw_stack_lobby_touch = "mw_stack_lobby_touch";
	public static readonly string mw_stack_ingame_bird_stack = "mw_stack_ingame_bird_stack";
	public static readonly string mw_stack_ingame_bird_stack_hold = "mw_stack_ingame_bird_stack_hold";
	public static readonly string mw_stack_ingame_clear = "mw_stack_ingame_clear";
	public static readonly string mw_stack_ingame_fail = "mw_stack_ingame_fail";
	public static readonly string mw_stack_ingame_start = "mw_stack_ingame_start";
	/// <summary>
	/// Ends in an underscore and serves as a prefix: appending "3" gives exactly the value of
	/// mw_stack_ingame_bird_touch_down_3, so numbered ids can be built at runtime from 1 to 8.
	/// </summary>
	public static readonly string mw_stack_ingame_bird_touch_down = "mw_stack_ingame_bird_touch_down_";
	public static readonly string mw_stack_ingame_bird_touch_down_1 = "mw_stack_ingame_bird_touch_down_1";
	public static readonly string mw_stack_ingame_bird_touch_down_2 = "mw_stack_ingame_bird_touch_down_2";
	public static readonly string mw_stack_ingame_bird_touch_down_3 = "mw_stack_ingame_bird_touch_down_3";
	public static readonly string mw_stack_ingame_bird_touch_down_4 = "mw_stack_ingame_bird_touch_down_4";
	public static readonly string mw_stack_ingame_bird_touch_down_5 = "mw_stack_ingame_bird_touch_down_5";
	public static readonly string mw_stack_ingame_bird_touch_down_6 = "mw_stack_ingame_bird_touch_down_6";
	public static readonly string mw_stack_ingame_bird_touch_down_7 = "mw_stack_ingame_bird_touch_down_7";
	public static readonly string mw_stack_ingame_bird_touch_down_8 = "mw_stack_ingame_bird_touch_down_8";
	public static readonly string mw_stack_ingame_bird_touch_down_hold = "mw_stack_ingame_bird_touch_down_hold";
	
	public static void PlayLobbyBgm()
	{
		AudioController.Play(mw_stack_lobby_amb_loop);
	}
	
	public static void StopLobbyBgm()
	{
		AudioController.Stop(mw_stack_lobby_amb_loop);
	}
	
	/// <summary>
	/// Passes any id straight through, so a misspelled or unknown id reaches AudioController
	/// unchanged.
	/// </summary>
	public static void Play(string audioId)
	{
		AudioController.Play(audioId);
	}
}
