/*
 * After delayTime seconds, starts the MusicName playlist through MasterAudio if the playlist
 * controller is not playing or is on a different playlist.
 */
using UnityEngine;

public class BGMStayCtrl : MonoBehaviour {

	 public string MusicName="Cover";
     public float delayTime = 0.1f;
     void Start()
    {
        Invoke("PlayBGM", delayTime);
    }

     void PlayBGM()
     {
         if (MasterAudio.OnlyPlaylistController.PlaylistState != PlaylistController.PlaylistStates.Playing)
         {
             Debug.Log("PlayBGM :" + MusicName + " --> " + MusicName);
             MasterAudio.StartPlaylist(MusicName);
         }
       

         if (MasterAudio.OnlyPlaylistController.PlaylistName != MusicName)
         {
             Debug.Log("PlayBGM :" + MusicName + " --> " + MusicName);
             MasterAudio.StartPlaylist(MusicName);
         }

     }

}
