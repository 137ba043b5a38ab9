using UnityEngine;

/// <summary>
/// Drives the tank through its Rigidbody by its player's axes, with the engine sound.
/// </summary>
public class TankMovement : MonoBehaviour
{
    public int m_PlayerNumber = 1;              // Used to identify which TANK belongs to which player.

    public float m_Speed = 12f;                 // How fast the TANK moves forward and back.
    /// <summary>
    /// In degrees per second, so 180 would be a half turn each second.
    /// </summary>
    public float m_TurnSpeed = 180f;            // How fast the TANK turns in degrees per second.
    public AudioSource m_MovementAudio;         // Reference to the audio source used to play engine sounds. NB: different to the shooting audio source.
    public AudioClip m_EngineIdling;            // Audio to play when the TANK isn't moving.
    public AudioClip m_EngineDriving;           // Audio to play when the TANK is moving.
    public float m_PitchRange = 0.2f;           // The amount by which the pitch of the engine noises can vary.
    
    private string m_MovementAxisName;
    private string m_TurnAxisName;
    private Rigidbody m_Rigidbody;
    private float m_MovementInputValue;
    private float m_TurnInputValue;
    private float m_OriginalPitch;


    private void Start()
    {
        // The player's own axes, as "Vertical1" and "Horizontal1" for player 1.
        m_MovementAxisName = "Vertical" + m_PlayerNumber;
        m_TurnAxisName = "Horizontal" + m_PlayerNumber;
        m_Rigidbody = GetComponent<Rigidbody>();
        m_OriginalPitch = m_MovementAudio.pitch;
    }


    private void Update()
    {   
        m_MovementInputValue = Input.GetAxis(m_MovementAxisName);
        m_TurnInputValue = Input.GetAxis(m_TurnAxisName);
        EngineAudio();
    }


    private void EngineAudio()
    {
        bool moving = Mathf.Abs(m_MovementInputValue) > 0.1f || Mathf.Abs(m_TurnInputValue) > 0.1f;
        AudioClip clip = moving ? m_EngineDriving : m_EngineIdling;
        if (m_MovementAudio.clip != clip)
        {
            m_MovementAudio.clip = clip;
            m_MovementAudio.pitch = Random.Range(m_OriginalPitch - m_PitchRange, m_OriginalPitch + m_PitchRange);
            m_MovementAudio.Play();
        }
    }


    private void FixedUpdate()
    {
        Move();
        Turn();
    }

    private void Move()
    {
        Vector3 movement = transform.forward * m_MovementInputValue * m_Speed * Time.deltaTime;
        m_Rigidbody.MovePosition(m_Rigidbody.position + movement);
    }


    void Turn()
    {
        float turn = m_TurnInputValue * m_TurnSpeed * Time.deltaTime;
        m_Rigidbody.MoveRotation(m_Rigidbody.rotation * Quaternion.Euler(0f, turn, 0f));
    }
}
