// Stand-in for the Steamworks.NET binding and its SteamManager helper. No Steam client runs here: SteamManager.Initialized
// stays false unless a test sets it, and the calls made while it is true are kept in memory.
using System.Collections.Generic;

public class SteamManager
{
    public static bool Initialized { get; set; }
}

namespace Steamworks
{
    public struct CSteamID
    {
        public ulong m_SteamID;
        public override string ToString() { return m_SteamID.ToString(); }
    }

    public static class SteamUserStats
    {
        public static readonly HashSet<string> Achievements = new HashSet<string>();
        public static int StoreCount { get; private set; }
        public static bool SetAchievement(string pchName) { Achievements.Add(pchName); return true; }
        public static bool ClearAchievement(string pchName) { Achievements.Remove(pchName); return true; }
        public static bool StoreStats() { StoreCount++; return true; }
    }

    public static class SteamUser
    {
        public static CSteamID GetSteamID() { return new CSteamID(); }
    }

    public static class SteamApps
    {
        public static string GetCurrentGameLanguage() { return "english"; }
    }
}
