using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Charged shot: holding the player's fire button charges the launch force; releasing it, or reaching
/// the maximum, fires one shell.
/// </summary>
public class TankShooting : MonoBehaviour
{
    public int m_PlayerNumber = 1;              // Used to identify the different players.
    public Rigidbody m_Shell;                   // Prefab of the shell.
    public Transform m_FireTransform;           // A child of the TANK where the shells are spawned.
    public Slider m_AimSlider;                  // A child of the TANK that displays the current launch force.
    public AudioSource m_ShootingAudio;         // Reference to the audio source used to play the shooting audio. NB: different to the movement audio source.
    public AudioClip m_ChargingClip;            // Audio that plays when each shot is charging up.
    public AudioClip m_FireClip;                // Audio that plays when each shot is fired.
    /// <summary>
    /// Intended range: the launch force lies between 15 and 30 over 0.75 seconds of charge, so the
    /// charge rate is (30 - 15) / 0.75 = 20 per second.
    /// </summary>
    public float m_MinLaunchForce = 15f;        // The force given to the shell if the fire button is not held.
    public float m_MaxLaunchForce = 30f;        // The force given to the shell if the fire button is held for the max charge time.
    public float m_MaxChargeTime = 0.75f;       // How long the shell can charge for before it is fired at max force.

    private string m_FireButton;
    private float m_CurrentLaunchForce;
    private bool m_Charging;


    private void Start()
    {
        m_FireButton = "Fire" + m_PlayerNumber;
    }


    private void Update()
    {
        if (Input.GetButtonDown(m_FireButton))
        {
            m_Charging = true;
            m_CurrentLaunchForce = m_MinLaunchForce;
            m_ShootingAudio.clip = m_ChargingClip;
            m_ShootingAudio.Play();
        }
        else if (m_Charging && Input.GetButton(m_FireButton))
        {
            m_CurrentLaunchForce = Mathf.Clamp(m_CurrentLaunchForce + (m_MaxLaunchForce - m_MinLaunchForce) / m_MaxChargeTime * Time.deltaTime, m_MinLaunchForce, m_MaxLaunchForce);
        }
        if (m_Charging && (m_CurrentLaunchForce >= m_MaxLaunchForce || Input.GetButtonUp(m_FireButton)))
        {
            Fire();
        }
        m_AimSlider.value = m_Charging ? m_CurrentLaunchForce : m_MinLaunchForce;
    }


    private void Fire()
    {
        m_Charging = false;
        Rigidbody shell = Instantiate(m_Shell);
        shell.transform.position = m_FireTransform.position;
        shell.transform.rotation = m_FireTransform.rotation;
        shell.velocity = m_CurrentLaunchForce * m_FireTransform.forward;
        m_ShootingAudio.clip = m_FireClip;
        m_ShootingAudio.Play();
    }
}
