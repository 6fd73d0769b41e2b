// Stand-in for the Unity engine's UnityEngine.Analytics (plain: sends nothing, keeps the last gender given).
namespace UnityEngine.Analytics
{
    public enum Gender { Male, Female, Unknown }
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static Gender LastGender { get; private set; } = Gender.Unknown;
        public static AnalyticsResult SetUserGender(Gender gender) { LastGender = gender; return AnalyticsResult.Ok; }
    }
}
