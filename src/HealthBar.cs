using UnityEngine;

public class HealthBar : MonoBehaviour
{
    public float health = 100;

    void Update()
    {
        // A dead zombie counts as a kill and is removed, which frees the slot it held.
        if (health <= 0)
        {
            PlayerPrefs.SetInt("EnemyKill", PlayerPrefs.GetInt("EnemyKill", 0) + 1);
            Destroy(gameObject);
        }
    }
}
