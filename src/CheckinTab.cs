using System.Collections.Generic;
using UnityEngine;

/// <summary>The reward tables: text keys and sprite names of the currencies (by InGameCurrency) and of the reward items (by item code).</summary>
public class CheckinTab : MonoBehaviour
{
	public static string[] currencyString = new string[] { "coin", "gem", "TransCrystal", "credit", "coin", "credit" };

	public static string[] achieveSpriteInfo = new string[] { "IT0000", "IT0004", "TransCrystal", "credit", "IT0000", "credit" };

	public static Dictionary<string, string> itemSpriteInfo = new Dictionary<string, string>()
	{
		{ "08", "IT0008" },
		{ "09", "IT0009" },
		{ "10", "IT0010" },
		{ "11", "IT0011" },
		{ "101", "IT0101" },
		{ "111", "IT0111" },
		{ "121", "IT0121" },
		{ "131", "IT0131" },
		{ "141", "IT0141" },
		{ "151", "IT0151" },
		{ "161", "IT0161" }
	};
}
