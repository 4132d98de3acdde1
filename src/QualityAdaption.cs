using UnityEngine;

/// <summary>
/// Measures the frame rate, steps the quality level down while it stays under TargetFps, keeps the
/// result in PlayerService.GraphicQuality (-1 while not adapted) and then switches its object off.
/// </summary>
public class QualityAdaption : MonoBehaviour
{
    public float TargetFps = 30f;
    public float MeasureSeconds = 2f;

    private float _elapsed;
    private int _frames;

    void Start()
    {
        var quality = PlayerService.Instance.GraphicQuality;
        if (quality >= 0)
        {
            QualitySettings.SetQualityLevel(quality, true);
            gameObject.SetActive(false);
        }
    }

    void Update()
    {
        _elapsed += Time.unscaledDeltaTime;
        _frames++;
        if (_elapsed < MeasureSeconds)
            return;

        var level = QualitySettings.GetQualityLevel();
        if (_frames / _elapsed < TargetFps && level > 0)
        {
            QualitySettings.SetQualityLevel(level - 1, true);
            _elapsed = 0;
            _frames = 0;
            return;
        }

        PlayerService.Instance.GraphicQuality = level;
        Debug.Log("quality adapted: " + QualitySettings.names[level]);
        gameObject.SetActive(false);
    }

    public void ResetAdaption()
    {
        PlayerService.Instance.GraphicQuality = -1;
        QualitySettings.SetQualityLevel(QualitySettings.names.Length - 1, true);
        _elapsed = 0;
        _frames = 0;
    }
}
