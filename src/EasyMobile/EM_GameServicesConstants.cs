/*
 * Holds the achievement and leaderboard IDs for game services as compile-time string constants,
 * grouped in one static class with no state or methods. Callers pass these strings where an ID is
 * expected, so the string value is the ID, not the member name. Because they are const, their
 * values are copied into each call site at compile time, so changing one needs a rebuild of every
 * assembly that uses it.
 */
namespace EasyMobile
{
    /// <summary>
    /// Provides string constants for game service achievement and leaderboard IDs.
    /// </summary>
    public static class EM_GameServicesConstants
    {

		/// <summary>
		/// Achievement values are the member name without the Achievement_ prefix, with underscores
		/// turned into spaces; for example, Achievement_Tutorial_Complete gives "Tutorial
		/// Complete".
		/// </summary>
		public const string Achievement_Tutorial_Complete = "Tutorial Complete";
		public const string Achievement_총_10000키로_비행 = "총 10000키로 비행";
		public const string Achievement_Level_3_Complete = "Level 3 Complete";
		public const string Achievement_완벽한_비행 = "완벽한 비행";
		public const string Achievement_완벽한_배달 = "완벽한 배달";
		/// <summary>
		/// Leaderboard values keep their underscores: Leaderboard_Score_Normal gives
		/// "Score_Normal".
		/// </summary>
		public const string Leaderboard_Score_Normal = "Score_Normal";
		public const string Achievement_부스터_사용 = "부스터 사용";
		public const string Achievement_1000키로_비행 = "1000키로 비행";
		public const string Achievement_더_좋은_비행기 = "더 좋은 비행기";
		public const string Achievement_Level_4_Complete = "Level 4 Complete";
		public const string Achievement_2000키로_비행 = "2000키로 비행";
		public const string Achievement_5명의_비행사 = "5명의 비행사";
		public const string Achievement_올_퍼펙트_클리어 = "올 퍼펙트 클리어";
		public const string Achievement_3명의_비행사 = "3명의 비행사";
		public const string Achievement_비행기_5종_색상 = "비행기 5종 색상";
		public const string Achievement_Level_5_Complete = "Level 5 Complete";
		public const string Achievement_수집가 = "수집가";
		public const string Achievement_흠집없는_비행 = "흠집없는 비행";
		public const string Achievement_배달의_전문가 = "배달의 전문가";
		public const string Achievement_Level_1_Complete = "Level 1 Complete";
		/// <summary>
		/// Only the first underscore after the prefix becomes a space here, giving "Flight
		/// Distance_Hard". Its pair differs only in the _Normal or _Hard suffix.
		/// </summary>
		public const string Leaderboard_Flight_Distance_Hard = "Flight Distance_Hard";
		public const string Leaderboard_Flight_Distance_Normal = "Flight Distance_Normal";
		public const string Achievement_Level_2_Complete = "Level 2 Complete";
		public const string Achievement_비행기_3종_색상 = "비행기 3종 색상";
		public const string Leaderboard_Score_Hard = "Score_Hard";
		public const string Achievement_천국의_계단 = "천국의 계단";
		public const string Achievement_나의_후원자 = "나의 후원자";
    }
}
