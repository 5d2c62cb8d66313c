using UnityEngine;

public class CenterBTN : MonoBehaviour
{
    private float CountDown = 0.5f;
    private Texture2D blackImage;
    public Texture2D closebtn;//구버전 아이콘

    private bool isUnityLoadingDone;

    private Texture2D texture;
    private bool onlyUnity = false;

    private Texture2D ResizeTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, false);

        Color[] rpixels = result.GetPixels(0);
        float incX = (1.0f / targetWidth);
        float incY = (1.0f / targetHeight);
        for (int px = 0; px < rpixels.Length; px++)
        {
            rpixels[px] = source.GetPixelBilinear(incX * ((float)px % targetWidth),
        incY * ((float)Mathf.Floor(px / targetWidth)));
        }
        result.SetPixels(rpixels, 0);
        result.Apply();

        return result;
    }

    void Start()
    {
        float exitSize = 0.125f;

        int Oldsize = Screen.width;
        if (Screen.width < Screen.height)
            Oldsize = Screen.height;
        int size = (int)(Oldsize * exitSize);

        int sizeY = size * closebtn.height / closebtn.width; //사이즈 key 값 가저오깅

        texture = ResizeTexture(closebtn, size, sizeY); // 이미지 사이즈 조절 ( 이미지 원판을 아무리 크게해도 이미지 로딩은 이쪽에 수치가 적용된다

        blackImage = new Texture2D(1, 1);
        blackImage.SetPixel(0, 0, Color.black);
        blackImage.Apply();
    }

    void FixedUpdate () {
        if (CountDown > 0)
            CountDown -= Time.fixedDeltaTime;


        if (isUnityLoadingDone == false)
        {
            isUnityLoadingDone = true;

            try
            {
                string ClassName = "jp.unity.NativeInterface";
                AndroidJavaClass jc = new AndroidJavaClass(ClassName);
                jc.CallStatic("CloseUnity", string.Empty);
            }
            catch(System.Exception) {
                onlyUnity = true;
            }
        }
	}

    void OnGUI()
    {
        if (DataBundle.bVRMode == false) return;  //유니티에서 호출할 때 VR 모드 아닌데 뉴이버튼 호출되면 안됨
        if (DataBundle.bAlive == false) return;  //SG 3.1.10 에서 VR 이전 SPLASH 에서 버튼들리나보임

        GUIStyle btnstyle = new GUIStyle();
        btnstyle.hover.background = null;

		if (CountDown > 0) {
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), blackImage);
		} else {
			int y = 0;

			if (GUI.Button (new Rect (Screen.width / 2 - texture.width / 2, Screen.height - texture.height - y, texture.width, texture.height), texture, btnstyle)) {

                //SG 3.1.29 다운로드 중간에 종료 후 앱 다시 들어올 시, 다운받은 비디오, unknown 으로 처리되는 현상으로
                //처리할수 있는 모든 다운로드 비디오 리스트 초기화 필요
                VideoMediaPlayer.instance.InitVideos();

                if (DataBundle.isVideoPlay == true || VideoMediaPlayer.isunLoading == true)
                {
                    GameObject go = GameObject.Find("LookList");
                    if (go != null)
                    {
                        go.SendMessage("OnLookList");
                    }
                }
                GameObject.Find ("Control").SendMessage ("ExitVR");
			}
		}
    }
}
