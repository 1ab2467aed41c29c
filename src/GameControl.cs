/*
 * Starts the SDK helper and quits the player when its anti-addiction callback fires.
 */
using UnityEngine;

public class GameControl : MonoBehaviour {

	bool _needQuit;

	void Awake(){
		// 初始化SDK
		MelravanSdkUtils.Initialize();
		// 注册防沉迷信息回调
        MelravanSdkUtils.OnSdkAntiAddiction += OnSdkAntiAddiction;
	}

	// 防沉迷回调
	void OnSdkAntiAddiction(int operCode, bool fcmIrPop, string fcmInfo)
    {
		// 将标志位设为需要退出 - 在Update里面退出游戏
        _needQuit = true;
        // The flag makes Update keep calling Quit on every frame while the game is playing.
        Application.Quit();
    }

    void Update () {
		// 检查标志位，防沉迷下线时候触发播放器退出
		if (Application.isPlaying && _needQuit)
        {
            Application.Quit();
        }
	}

	void OnDestroy(){
        // Unsubscribing stops the static event from calling back into a destroyed component.
        MelravanSdkUtils.OnSdkAntiAddiction -= OnSdkAntiAddiction;
	}

}
