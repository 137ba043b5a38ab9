using UnityEngine;

/// <summary>
/// Tank driving settings; the update, audio, movement and turning methods are empty, so these
/// fields have no effect.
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
    
    


    private void Update()
    {   
    }


    private void EngineAudio()
    {
       
    }


    private void FixedUpdate()
    {
    }

    private void Move()
    {
    }


    void Turn()
    {
       
    }
}
