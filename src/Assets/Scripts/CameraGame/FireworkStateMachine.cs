/*
 * Firework states for the state machine. CountDownState plays the countdown particles and audio,
 * then moves to LauchState. ExplodingState hides the projectile, enables the photo score collider
 * and plays the explosion for its particle duration before moving to CoolDownState. CoolDownState
 * waits m_CoolDown seconds and then moves to ReadyState. Each state caches the entity in Enter and
 * counts its own timer up by deltaTime; the check comes before the increment, so a transition
 * happens on the first Update after the limit is reached.
 */
using UnityEngine;
using GenericStateMachine;
using Messaging;
using Messaging.EventSystem;


public class CoolDownState : State
{
    FireWorkController     m_FireworkEntity;

    private float          m_CoolDown;
    private float          m_Timmer;
        
    public override void Enter (GameEntity entity)
    {
        m_FireworkEntity    = (FireWorkController) entity;
        m_CoolDown          = m_FireworkEntity.m_CoolDown;

        m_Timmer            = 0.0f;
    }

    public override void Update (GameEntity entity)
    {
        // With a cooldown of 0 the first Update already leaves the state.
        if(m_Timmer >= m_CoolDown )
        {
            m_FireworkEntity.SetState(new ReadyState());
        }
        else
        {
            m_Timmer += Time.deltaTime;
        }
    }

}


public class CountDownState : State
{
    FireWorkController     m_FireworkEntity;

    private float          m_CountDown;
    private float           m_Timmer;

    public override void Enter (GameEntity entity)
    {
        m_FireworkEntity = (FireWorkController)entity;
        m_CountDown      = m_FireworkEntity.m_CountDown;

        if(m_FireworkEntity.m_CountDownParticles != null)
        {
            m_FireworkEntity.m_CountDownParticles.Play();
        }


        m_Timmer         = 0.0f;

        // Paired with the COUNTDOWN_STATE_ENDED dispatch made when the state moves on.
        MessagingManager.Instance.DispatchEvent(DefaultChannels.AUDIO, AudioEvent.FIREWORK_COUNTDOWN_STATE_START);
    }
    public override void Update (GameEntity entity)
    {
        if (m_Timmer >= m_CountDown)
        {
            // The state change is requested before the countdown-ended audio event is sent.
            m_FireworkEntity.SetState(new LauchState());
            MessagingManager.Instance.DispatchEvent(DefaultChannels.AUDIO, AudioEvent.FIREWORK_COUNTDOWN_STATE_ENDED);
        }
        else
        {
            m_Timmer += Time.deltaTime;
        }
    }
   

}


/// <summary>
/// Each firework gets a new instance per explosion, so m_Timer starts at 0 every time.
/// </summary>
public class ExplodingState : State
{
    private FireWorkController        m_FireworkEntity;

    private float          m_ExplosionDuration;
    private float          m_Timer;
	
    public override void Enter(GameEntity entity)
    {
        m_FireworkEntity = (FireWorkController)entity;
		// Remove projectile Mesh
		m_FireworkEntity.m_projectileRenderer.enabled = false;

        if (m_FireworkEntity.m_PhotoScoreCollider != null)
        {
            m_FireworkEntity.m_PhotoScoreCollider.SetActive(true);
        }


        if ( m_FireworkEntity.m_ProjectileParticles != null)
        {
            m_FireworkEntity.m_ProjectileParticles.Stop();
        }
        

        // Play Particles
        if(m_FireworkEntity.m_ExplosionParticles != null)
        {
            // Without explosion particles the duration stays 0 and the first Update moves straight
            // to cooldown.
            m_ExplosionDuration = m_FireworkEntity.m_ExplosionParticles.duration;
            m_FireworkEntity.m_ExplosionParticles.Play();
        }

        

        // Fire up the sound
        MessagingManager.Instance.DispatchEvent(DefaultChannels.AUDIO, AudioEvent.FIREWORK_EXPLOSION_STATE_START);
    }

    public override void Update(GameEntity entity)
    {
        if( m_Timer >= m_ExplosionDuration)
        {
            if (m_FireworkEntity.m_PhotoScoreCollider != null)
            {
                // The collider is active only while the explosion plays, from Enter until the
                // timer reaches the duration.
                m_FireworkEntity.m_PhotoScoreCollider.SetActive(false);
            }

            m_FireworkEntity.SetState(new CoolDownState());
        }
        else
        {
            m_Timer += Time.deltaTime;
        }
    }


    /// <summary>
    /// On leaving the state, stops the explosion particles and ends the explosion audio.
    /// </summary>
    public override void Exit (GameEntity entity)
    {
        if( m_FireworkEntity.m_ExplosionParticles != null)
        {
            m_FireworkEntity.m_ExplosionParticles.Stop();
        }
        
        MessagingManager.Instance.DispatchEvent(DefaultChannels.AUDIO, AudioEvent.FIREWORK_EXPLOSION_STATE_ENDED);
    }
}
