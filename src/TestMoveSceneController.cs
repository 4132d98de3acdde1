/*
 * Shows the debug text on Awake, and buttons either hide it and load StartScene or re-enable and
 * reset the cached QualityAdaption.
 */
using UnityEngine;

public class TestMoveSceneController : MonoBehaviour
{

    QualityAdaption _qa;

    void Awake()
    {
        FindObjectOfType<DebugText>().gameObject.SetActive(true);
        _qa = FindObjectOfType<QualityAdaption>();
    }

    void Start()
    {

    }

    void FixedUpdate()
    {

    }

    public void StartGame()
    {
        FindObjectOfType<DebugText>().gameObject.SetActive(false);
        SceneManagerService.Instance.LoadScene("StartScene");
    }

    public void ResetQuality()
    {
        _qa.gameObject.SetActive(true);
        _qa.ResetAdaption();
    }
}
