using UnityEngine;

public class ActivateOnStart : MonoBehaviour
{
    /// <summary>
    /// Активирует объекты после старта
    /// вызывается после Awake каждого объекта на сцене
    /// Сделано для того, чтобы назначения своих параметров
    /// ни зависели от работы Awake на игранемые скрипты
    /// </summary>

    public GameObject[] GameObjects;

    // Use this for initialization
    void Start()
    {
        // Runs in Start, after every Awake in the scene, so activated objects run their own Awake
        // later.
        foreach (var item in GameObjects)
        {
            item.SetActive(true);
        }
    }
}
