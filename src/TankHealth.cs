using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Health values and colours are configured, but taking damage, UI refresh and death do nothing.
/// </summary>
public class TankHealth : MonoBehaviour
{
    public Slider m_Slider;                                        // The slider to represent how much health the tank currently has.
    public Image m_FillImage;                                      // The image component of the slider.
    public GameObject m_ExplosionPrefab;

    public float m_StartingHealth = 100f; //The amount of health each tank starts with.
    public Color m_FullHealthColor = Color.green;               // The color the health bar will be when on full health.
    public Color m_ZeroHealthColor = Color.red;  

    /// <summary>
    /// Empty: calling this changes no health value.
    /// </summary>
    public void TakeDamage(float amount)
    {
        
    }
    void SetHealthUI()
    {
    }

    private void OnDeath()
    {
    }

}
