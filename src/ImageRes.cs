/*
 * Maps item codes to icon URLs, each built as a fixed folder plus the code plus ".png", so a build
 * code "B1" ends in buildicon/B1.png. GetGoodsIcon and GetEgg choose the folder from an item type
 * number: 1 is build, 2 is dress, anything else the main icon folder. Fish items go through the
 * fish rule table, so their icon follows the fish's FishType rather than its own code. Only
 * GetDressIcon2 returns a loaded Sprite from SceneSingleInstance instead of a URL.
 */
using System;
using UnityEngine;

public class ImageRes {
	public static string GetBuildIcon(string code) {
		return "http://static.example/magic/res/buildicon/" + code + ".png";
	}


	public static string GetDressIcon(string code) {
		return "http://static.example/magic/res/dressicon/" + code + ".png";
	}

    public static Sprite GetDressIcon2(string code)
    {
        return SceneSingleInstance.GetInstance().GetDressIconSprite(code);
    }

	public static string GetTaskIcon(string code) {
        return "http://static.example/magic/res/taskicon/" + code + ".png";
	}

	public static string GetIcon(string code) {
        return "http://static.example/magic/res/mainicon/" + code + ".png";
	}

	public static string GetSuccessIcon(string code) {
        return "http://static.example/magic/res/successicon/" + code + ".png";
	}

	public static string GetBaitIcon(string baitCode) {
        return "http://static.example/magic/res/baiticon/" + baitCode + ".png";
	}


	public static string GetRoleIcon(int roleId) {
		return "http://static.example/magic/res/role/" + roleId + ".png";
	}

	public static string GetGoodsIcon(string code, int type) {
		if (type == 1) {
			return GetBuildIcon(code);
		} else if (type == 2) {
			return GetDressIcon(code);
		} else {
			// For any other type, a code containing "FISH" anywhere goes through the fish rule
			// lookup; type 3 with "FISH01" takes that path, while "GEM01" gets the main icon.
			if (code.IndexOf("FISH") != -1) {
				return GetFishIconByFishCode(code);
			}
			return GetIcon(code);
		}
	}

	public static string GetEgg(string code, int type) {
		if (type == 1) {
			return GetBuildIcon(code);
		} else if (type == 2) {
			return GetDressIcon(code);
		} else {
			return GetIcon(code);
		}
	}

	public static string GetRubbishIcon() {
        return "http://static.example/magic/res/rubbishicon/rubbish.png";
	}

	public static string GetFishIcon(string code, bool big = false) {
		return "http://static.example/magic/res/" + (big ? "fishiconb/" : "fishicon/") + code + ".png";
	}

	public static string GetFishIconByFishCode(string fishCode, bool big = false) {
		RuleFishBase ruleFishBase = RuleData.GetInstance().GetFishBase(fishCode);
		// An unknown fish code yields an empty string rather than a URL, so callers get no image
		// path; codes that share a FishType share one icon.
		if (ruleFishBase == null) {
			return string.Empty;
		}
		return GetFishIcon(ruleFishBase.FishType, big);
	}

	public static string GetFishChestIcon(string code) {
		return "http://static.example/magic/res/chest/" + code + ".png";
	}

    public static string GetMoneyIcon(string code)
    {
        return "http://static.example/magic/res/moneyicon/" + code + ".png";
    }

    public static string GetGoldIcon(string code)
    {
        return "http://static.example/magic/res/goldicon/" + code + ".png";
    }
}
