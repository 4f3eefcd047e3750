/*
 * Plays a tutorial video when the Button on the same GameObject is pressed, by handing Url_movie
 * to VideoManager. A separate download path fetches Url_movie with WWW, writes the bytes through
 * file and plays Url_save full screen with Handheld.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class PlayerMovie : MonoBehaviour {

    public string Url_movie;
    string Url_save;

    FileInfo file; //保存文件到本地

    void Awake()
    {
    }
	// Use this for initialization
	void Start () {
        // GetComponent returns null without a Button on this GameObject, and then the AddListener
        // call throws.
        this.gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(PlayMovie);
	}
	void PlayMovie()
    {
        CSingleton<Game.UI.VideoManager>.Instance.PlayVideo(Url_movie);
    }
	
	IEnumerator downmovie()
    {
        WWW _www = new WWW(Url_movie);
        yield return _www;

        if (_www.isDone)
        {
            print("视频加载完成");
            byte[] bytes = _www.bytes;
            creat(bytes);
        }
    }

    void creat(byte[]bytes)
    {
        // The bytes are written and the stream closed before playback starts, so the player reads
        // a complete file.
        Stream sw = file.Create();
        sw.Write(bytes, 0 , bytes.Length);
        sw.Close();
        sw.Dispose();
        Playermov();
    }
    void Playermov()
    {
        Handheld.PlayFullScreenMovie(Url_save, Color.black, FullScreenMovieControlMode.Full);
    }

}
