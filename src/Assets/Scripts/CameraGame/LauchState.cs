/*
 * Firework state that plays the launch: on entry it stops any countdown particles, sends the
 * launch audio event, plays the firework animation and projectile particles, and records an
 * analytics hit for the current level. It then waits for the explosion-ended event and moves to
 * the exploding state only when the event's object is this firework, so events from other
 * fireworks are ignored. Exit removes that subscription.
 */
using Messaging;
using System;
using Messaging.EventSystem;
using GenericStateMachine;
using UnityEngine;

public class LauchState : State
{
    private FireWorkController m_FireworkEntity;
    private GameObject m_FireWorkObject;
    private ParticleSystem m_ProjectileParticles;

    public LauchState() { }

    public override void Enter(GameEntity entity)
    {
        m_FireworkEntity = (FireWorkController)entity;
        m_FireWorkObject = m_FireworkEntity.m_FireWorkObject;
        m_ProjectileParticles = m_FireworkEntity.m_ProjectileParticles;

        if (m_FireworkEntity.m_CountDownParticles != null)
        {
            m_FireworkEntity.m_CountDownParticles.Stop();
        }

        PlayLaunch();
        MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME, CameraEvent.FIREWORK_EXPLOSION_ENDED, FireworkAscendEnded);

        AnalyticsHelper.Instance.HitEvent(AnalyticsEvent.STAGE_FIREWORKS_ACTIVATED, MapManager.Instance.m_CurrentLevelPlayed.LvlDescriptor.name, 0);
    }

    private void FireworkAscendEnded(SimpleEvent e)
    {
        // Precondition: the event data is a GameObject, otherwise this cast throws.
        GameObject go = (GameObject)e.data;

        if (m_FireWorkObject.Equals(go))
        {
            m_FireworkEntity.SetState(new ExplodingState());
        }
    }

    public override void Exit(GameEntity entity)
    {
        MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, CameraEvent.FIREWORK_EXPLOSION_ENDED, FireworkAscendEnded);
    }

    private void PlayLaunch()
    {
        MessagingManager.Instance.DispatchEvent(DefaultChannels.AUDIO, AudioEvent.FIREWORK_LAUNCH_STATE_START, null);

        if (m_FireWorkObject!=null)
        {
            m_FireWorkObject.animation.Play();
        }

        if (m_ProjectileParticles != null)
        {
            m_ProjectileParticles.Play();
        }
    }
}
