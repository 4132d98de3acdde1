/*
 * Start screen controller that wires the start, properties and Google buttons and loads the map
 * scene behind a loading indicator. On Escape it closes any open cancelable popups, or quits the
 * application if none are open.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class StartSceneController : MonoBehaviour
{
    public Button ButtonStart;
    public Button PropertiesBtn;
    public Button GoogleBtn;

    static UnityEngine.Events.UnityAction ua;
    static UnityEngine.Events.UnityAction ub;

    private void Awake()
    {
        // This is set in Awake so the flag is on before any Start method in the scene runs.
        PlayerPrefsUtility.EnableMigrateFromDecripted = true;
    }

    void Start()
    {
        ButtonStart.onClick.AddListener(OnClickStartButton);
        PropertiesBtn.onClick.AddListener(() => { FindObjectOfType<PropertiesWindow>().Open(); });
        GoogleBtn.onClick.AddListener(() => { FindObjectOfType<GoogleGamesWindow>().Open(); });
    }

    void OnClickStartButton()
    {
        SceneManagerService.Instance.LoadSceneWithIndicator("MapScene");
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (AbstractPopupComponent.CurrentPopups.Any())
            {
                AbstractPopupComponent.CloseAllCancelabels();
            }
            else
            {
                Application.Quit();
            }
        }
    }
}
