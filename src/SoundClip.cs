/*
 * Holds the string names of sound clips for salon tool actions; scissors have a main name and an
 * alternate, and the shower has separate select, release and action sounds.
 */
using UnityEngine;

public class SoundClip {

	public static string ScissorsAction = "scissors_action2";
	public static string ScissorsActionAlternate = "scissors_action1";
	public static string CombAction = "comb_action_01";
	public static string CurlAction = "curl_action";
	public static string GrowAction = "grow_action";
	public static string ShaveAction = "shave_action";
	public static string RazorAction = "razor_action";
	public static string SprayAction = "spray_action";
	public static string BlowdryAction = "hairdry_action";
	public static string ShowerSelect = "shower_select";
	public static string ShowerRelease = "shower_action3";
	public static string ShowerAction = "shower_action";
	public static string ShampooAction = "shampoo_action";

}
