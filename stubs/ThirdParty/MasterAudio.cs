// Stand-in for the Master Audio asset: plays nothing; keeps the current playlist, its state and the sounds
// asked for (reset with the world), and the persistent volumes in PlayerPrefs.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class MasterAudio
{
    // Every sound name asked for, in order.
    public static List<string> PlayedSounds { get { return ThirdPartyRunner.Get().sounds; } }
    public static PlaylistController OnlyPlaylistController { get { return ThirdPartyRunner.Get().playlist; } }

    public static void PlaySound(string sType) { PlayedSounds.Add(sType); }

    public static void StartPlaylist(string playlistName) { ChangePlaylistByName(playlistName, true); }

    public static void ChangePlaylistByName(string playlistName, bool playFirstClip)
    {
        OnlyPlaylistController.PlaylistName = playlistName;
        if (playFirstClip) OnlyPlaylistController.PlaylistState = PlaylistController.PlaylistStates.Playing;
    }

    public static void StopAllPlaylists() { OnlyPlaylistController.PlaylistState = PlaylistController.PlaylistStates.Stopped; }

    public static void TriggerRandomPlaylistClip()
    {
        if (OnlyPlaylistController.PlaylistName != null) OnlyPlaylistController.PlaylistState = PlaylistController.PlaylistStates.Playing;
    }
}

public class PlaylistController
{
    public enum PlaylistStates { Stopped, Playing }
    public PlaylistStates PlaylistState { get; internal set; }
    public string PlaylistName { get; internal set; }
}

// Volumes are null until first set; kept in PlayerPrefs as text.
public static class PersistentAudioSettings
{
    public static float? MixerVolume { get { return Get("MA_MixerVolume"); } set { Set("MA_MixerVolume", value); } }
    public static float? MusicVolume { get { return Get("MA_MusicVolume"); } set { Set("MA_MusicVolume", value); } }

    static float? Get(string key)
    {
        string s = PlayerPrefs.GetString(key, "");
        return s == "" ? (float?)null : float.Parse(s, CultureInfo.InvariantCulture);
    }
    static void Set(string key, float? v) { PlayerPrefs.SetString(key, v.HasValue ? v.Value.ToString("R", CultureInfo.InvariantCulture) : ""); }
}
