/*
 * Declares a Unity component with two Inspector toggles, plus a private record type and a private
 * enumeration for achievements. Each record pairs one of the 45 enum identifiers with a name, a
 * description and an achieved flag.
 */
using UnityEngine;
public class SteamStatsAndAchievements : MonoBehaviour 
{
	/// <summary>
	/// The order arguments make Unity draw the zero-height space first, then the header text, then
	/// a 5-pixel gap above the field.
	/// </summary>
	[Space(0)]
	[Header("-------------------- ACHIEVEMENT CHECKING ON?", order = 1)]
	[Space(5f, order = 2)]
	public bool checkForAchievements;

	[Space(0)]
	[Header("-------------------- USED FOR TESTING", order = 1)]
	[Space(5f, order = 2)]
	public bool resetSteamStatsOnEnable;
	/// <summary>
	/// Because this record type is private and nested, only this component can create or read it.
	/// </summary>
	private class Achievement_t
	{
		public Achievement m_eAchievementID;
		public string m_strName;
		public string m_strDescription;
		public bool m_bAchieved;
		/// <summary>
		/// Every new record starts with m_bAchieved set to false; only the identifier, name and
		/// description come from the arguments.
		/// </summary>
		public Achievement_t(Achievement achievementID, string name, string desc)
		{
			this.m_eAchievementID = achievementID;
			this.m_strName = name;
			this.m_strDescription = desc;
			this.m_bAchieved = false;
		}
	}
	/// <summary>
	/// Members take implicit sequential values from zero, so CompleteMissionPack1 is 0, Rank1 is 15
	/// and IceIceBaby is 44. The numbers inside the names are not these values.
	/// </summary>
	private enum Achievement
	{
		NEW_ACHIEVEMENT_65_0_CompleteMissionPack1,
		NEW_ACHIEVEMENT_65_1_CompleteMissionPack2,
		NEW_ACHIEVEMENT_65_2_CompleteMissionPack3,
		NEW_ACHIEVEMENT_65_3_CompleteMissionPack4,
		NEW_ACHIEVEMENT_65_4_CompleteMissionPack5,
		NEW_ACHIEVEMENT_65_5_CompleteMissionPack6,
		NEW_ACHIEVEMENT_65_6_UnlockPlayer1,
		NEW_ACHIEVEMENT_65_7_UnlockPlayer2,
		NEW_ACHIEVEMENT_65_8_UnlockPlayer3,
		NEW_ACHIEVEMENT_65_9_UnlockPlayer4,
		NEW_ACHIEVEMENT_65_10_UnlockPlayer5,
		NEW_ACHIEVEMENT_65_11_UnlockPlayer6,
		NEW_ACHIEVEMENT_65_12_UnlockPlayer7,
		NEW_ACHIEVEMENT_65_13_UnlockPlayer8,
		NEW_ACHIEVEMENT_65_14_UnlockPlayer9,
		NEW_ACHIEVEMENT_66_5_Rank1,
		NEW_ACHIEVEMENT_66_6_Rank2,
		NEW_ACHIEVEMENT_66_7_Rank3,
		NEW_ACHIEVEMENT_66_8_Rank4,
		NEW_ACHIEVEMENT_66_9_Rank5,
		NEW_ACHIEVEMENT_66_10_Rank6,
		NEW_ACHIEVEMENT_66_11_Rank7,
		NEW_ACHIEVEMENT_66_12_Rank8,
		NEW_ACHIEVEMENT_66_13_Rank9,
		NEW_ACHIEVEMENT_66_14_Rank10,
		NEW_ACHIEVEMENT_66_15_Rank11,
		NEW_ACHIEVEMENT_66_16_Rank12,
		NEW_ACHIEVEMENT_66_17_Rank13,
		NEW_ACHIEVEMENT_66_18_Rank14,
		NEW_ACHIEVEMENT_66_19_Rank15,
		NEW_ACHIEVEMENT_66_20_TutorialComplete,
		NEW_ACHIEVEMENT_66_21_DontDropTheSoap,
		NEW_ACHIEVEMENT_66_22_BrosBeforeHoes,
		NEW_ACHIEVEMENT_66_23_GetMajorWood,
		NEW_ACHIEVEMENT_66_24_BigPimpin,
		NEW_ACHIEVEMENT_66_25_DaBomb,
		NEW_ACHIEVEMENT_66_26_OhCaptainMyCaptain,
		NEW_ACHIEVEMENT_66_27_TheHorror,
		NEW_ACHIEVEMENT_66_28_DesertPlayboy,
		NEW_ACHIEVEMENT_66_29_IfItBleedsWeCanKillIt,
		NEW_ACHIEVEMENT_66_30_GatorBoots,
		NEW_ACHIEVEMENT_66_31_LadiesAndGentlemenTheBeetles,
		NEW_ACHIEVEMENT_67_0_PlayBumperTires,
		NEW_ACHIEVEMENT_67_1_YouGotButterfingers,
		NEW_ACHIEVEMENT_67_2_IceIceBaby
	}
}
