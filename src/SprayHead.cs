/*
 * Drives one spray nozzle against objects tagged SmellCloud. While CanSpray is set, contact starts
 * the particles and the spraying sound, each physics step of contact shrinks the cloud and reports
 * its emission, and leaving stops both. Listeners learn of entering, leaving and emission changes
 * through the three Action fields.
 */
using System;
using OBTAVEL;
using UnityEngine;

public class SprayHead : MonoBehaviour
{
    [SerializeField] private ParticleSystem _sprayParticles;

    private SmellsCloud _currentSmellCloud;

    public bool CanSpray;
    private bool _sprayIsStarted;

    public Action OnSprayEnterMouth;
    public Action OnSprayLeaveMouth;
    public Action<float> OnSprayChangeCloudEmission;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("SmellCloud") && CanSpray)
        {
            StartSpraying();
            if (OnSprayEnterMouth != null) OnSprayEnterMouth.Invoke();
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("SmellCloud") && CanSpray)
        {
            // Handles a nozzle that was already inside the cloud when CanSpray became true, since
            // OnTriggerEnter2D does not fire again.
            if (!_sprayIsStarted)
            {
                StartSpraying();

                if (OnSprayEnterMouth != null) OnSprayEnterMouth.Invoke();
            }

            _currentSmellCloud = collision.gameObject.GetComponent<SmellsCloud>();

            // The value returned by DecreaseSmellCloud is passed straight to
            // OnSprayChangeCloudEmission.
            var cloudEmission = _currentSmellCloud.DecreaseSmellCloud();

            if (OnSprayChangeCloudEmission != null) OnSprayChangeCloudEmission.Invoke(cloudEmission);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Stops on exit even when CanSpray is false.
        if (collision.CompareTag("SmellCloud"))
        {
            StopSpraying();

            if (OnSprayLeaveMouth != null) OnSprayLeaveMouth.Invoke();
        }
    }

    private void StartSpraying()
    {
        _sprayIsStarted = true;

        _sprayParticles.Play();
        // Checked first so that enter and stay do not start overlapping copies; the sound is
        // played with looping off.
        if (!AudioController.IsSoundPlaying("spraying"))
            AudioController.PlaySound("spraying", StreamGroup.FX, 1, false);
    }

    private void StopSpraying()
    {
        _sprayIsStarted = false;

        _sprayParticles.Stop();
        AudioController.StopSound("spraying");
    }

    public void BlockSprayHead()
    {
        // Stops particles and sound but leaves _sprayIsStarted untouched, unlike StopSpraying.
        _sprayParticles.Stop();
        if (AudioController.IsSoundPlaying("spraying")) AudioController.StopSound("spraying");
    }
}
