using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Called by SDKManager when a rewarded ad pays a revive: the player comes back from the pause
    /// at death.
    /// </summary>
    public void ReviveSucceed()
    {
        Time.timeScale = 1;
        Debug.Log("复活成功");
    }
}
