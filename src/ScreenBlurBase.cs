/*
 * Captures a frame from sourceCamera into a small texture, shows it on the attached UITexture,
 * then softens it over ten frames before notifying a target object. Each enable discards the
 * previous image and runs the blurEffect coroutine. It waits for the end of the frame, calls the
 * InitCamera hook, renders into a temporary render texture, copies the result into a Texture2D and
 * then calls UnsetCamera. Subclasses use these two hooks to prepare and restore the camera. Awake
 * must have cached the UITexture before OnEnable runs.
 */
using UnityEngine;
using System.Collections;

public class ScreenBlurBase : MonoBehaviour {
    private UITexture uiTexture;
    public Camera sourceCamera;

    public GameObject AtEndTargetObject;
    public string AtEndTargetMessage;

    void Awake()
    {
        uiTexture = GetComponent<UITexture>();
    }
    void OnEnable()
    {
        if (uiTexture.mainTexture != null)
            Destroy(uiTexture.mainTexture);
        uiTexture.mainTexture = null;
        // Each enable destroys the old image and starts a fresh capture and blur, so re-enabling
        // redoes the whole backdrop.
        StartCoroutine(blurEffect());
    }

    public Texture GetBlurredTexture() {
        return uiTexture.mainTexture;
    }

    protected virtual void InitCamera() {
    }

    protected virtual void UnsetCamera() {
    }

    protected virtual void DoAtEnd() {
        if (AtEndTargetObject != null && !string.IsNullOrEmpty(AtEndTargetMessage)) {
            AtEndTargetObject.SendMessage(AtEndTargetMessage, SendMessageOptions.DontRequireReceiver);
        }
    }

    IEnumerator blurEffect()
    {
        //基本のキャプチャを作る   
        //キャプチャサイズをいじることでピクセル数を変更し、より粗いボカシを作ることができる
        //キャプチャサイズは4の倍数になるようにする(でかい場合も小さい場合もムラが出やすくなるのでノーマルスクリーンサイズの/16*2にしている)
        int width = Screen.width / 16 * 2;
        // Integer division rounds down first: a 1920x1080 screen gives 240x134.
        int heigt = Screen.height / 16 * 2;

        RenderTexture rd = new RenderTexture(width, heigt, 24);
        Texture2D captured = new Texture2D(width, heigt, TextureFormat.RGB24, false);
        captured.filterMode = FilterMode.Bilinear;

        // Waiting for the end of the frame lets this frame's rendering finish before the capture.
        yield return new WaitForEndOfFrame();
        InitCamera();
        sourceCamera.targetTexture = rd;
        sourceCamera.Render();

        // ReadPixels copies from whichever render texture is active, so rd must be made active
        // first.
        RenderTexture.active = rd;
        captured.ReadPixels(new Rect(0, 0, width, heigt), 0, 0);
        captured.Apply();

        // The camera and active target are cleared before rd is destroyed, so neither points at a
        // freed texture.
        sourceCamera.targetTexture = null;
        RenderTexture.active = null;

        DestroyImmediate(rd);

        UnsetCamera();
        // The sharp capture is shown first and is replaced by each smoothing pass as it is
        // applied.
        uiTexture.mainTexture = captured;

        // なめらかにする
        Color32[] colors = captured.GetPixels32();
        int pos;
        for (int times = 0; times < 10; times++)
        {
            pos = 0;
            // Border rows and columns are skipped, so every neighbor index j±1 and j±width stays
            // inside the array.
            for (int i = 1; i < heigt - 1; i++)
            {
                pos += width;
                for (int j = pos + 1; j < pos + width - 1; j++)
                {
                    int red = (colors[j].r * 2) + colors[j + 1].r + colors[j - 1].r + colors[j + width].r + colors[j - width].r;
                    int green = (colors[j].g * 2) + colors[j + 1].g + colors[j - 1].g + colors[j + width].g + colors[j - width].g;
                    int blue = (colors[j].b * 2) + colors[j + 1].b + colors[j - 1].b + colors[j + width].b + colors[j - width].b;
                    // Weights sum to 6, so the average is at most 255 and fits a byte. Pixels are
                    // updated in place, so each pass already uses the new left and upper
                    // neighbors.
                    colors[j] = new Color32((byte)(red / 6), (byte)(green / 6), (byte)(blue / 6), (byte)1);
                }
            }
            captured.SetPixels32(colors);
            captured.Apply();
            // One pass runs per frame.
            yield return null;
        }

        DoAtEnd();
    }
}
