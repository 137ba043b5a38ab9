using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tank health from m_StartingHealth, shown on the slider in colour; at zero the tank explodes and
/// is deactivated.
/// </summary>
public class TankHealth : MonoBehaviour
{
    public Slider m_Slider;                                        // The slider to represent how much health the tank currently has.
    public Image m_FillImage;                                      // The image component of the slider.
    public GameObject m_ExplosionPrefab;

    public float m_StartingHealth = 100f; //The amount of health each tank starts with.
    public Color m_FullHealthColor = Color.green;               // The color the health bar will be when on full health.
    public Color m_ZeroHealthColor = Color.red;  

    private float m_CurrentHealth;
    private bool m_Dead;

    private void Start()
    {
        m_CurrentHealth = m_StartingHealth;
        SetHealthUI();
    }

    public void TakeDamage(float amount)
    {
        m_CurrentHealth -= amount;
        SetHealthUI();
        if (m_CurrentHealth <= 0f && !m_Dead)
        {
            OnDeath();
        }
    }
    void SetHealthUI()
    {
        m_Slider.value = m_CurrentHealth;
        m_FillImage.color = Color.Lerp(m_ZeroHealthColor, m_FullHealthColor, m_CurrentHealth / m_StartingHealth);
    }

    private void OnDeath()
    {
        m_Dead = true;
        Instantiate(m_ExplosionPrefab).transform.position = transform.position;
        gameObject.SetActive(false);
    }

}
