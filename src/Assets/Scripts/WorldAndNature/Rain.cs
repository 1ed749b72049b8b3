/*
 * Fades a rain effect in and out over three seconds, moving particle emission, sound volume and a
 * screen-water overlay together. StartEffect and StopEffect only set a direction and reset the
 * timer. Update advances the timer each frame and interpolates all three values. When the fade-out
 * finishes, it stops everything and deactivates the object. The overlay is touched only when
 * simple graphics is off.
 */
using System.Linq;
using UnityEngine;
using static Alpha.Player;

public class Rain : MonoBehaviour
{
    private const float TRANSITION_TIME = 3f;
    private const int PARTICLE_MIN = 0;
    private const int PARTICLE_MAX = 50;
    private const float VOLUME_MIN = 0f;
    private const float VOLUME_MAX = 1f;
    private const float WATER_MIN = 0f;
    private const float WATER_MAX = -0.08f;

    private AudioSource _sfx;
    private ScreenWater _water;

    [HideInInspector]
    public ParticleSystem Particle;

    private int _state;     // 0 - nothing, 1 - increase, -1 - decrease
    private float _time;

    private void Awake()
    {
        Particle = this.gameObject.GetComponentInChildren<ParticleSystem>();
        Particle.transform.position = new Vector3(Help.ScreenCenter.x - 200f, Help.TargetScreenSize.y + 200f, -1);
        Particle.transform.localScale = new Vector3(Mathf.Max(Help.ScreenSize.x * 2f, Help.ScreenSize.y), 1f, 1f);
        _sfx = this.GetComponent<AudioSource>();
        _water = Alpha.SceneController.Instance.tk2dCamera.GetComponent<ScreenWater>();
    }

    public void SetColor(Color color)
    {
        Particle.startColor = color;
    }

    public void SetSfx(AudioClip clip)
    {
        _sfx.clip = clip;
        _sfx.Play();
    }

    public void StopEffect()
    {
        // Stopping mid fade-in resumes from the matching level: stopping 1s into the fade-in sets
        // _time to 2, so t is 2/3 and the lerps give one-third strength, as the fade-in had. If
        // the effect was idle or already fading out, the fade-out restarts from full strength.
        _time = _state == 1 ? TRANSITION_TIME - _time : 0f;
        _state = -1;
    }

    public void StartEffect()
    {
        gameObject.SetActive(true);
        _state = 1;
        // The timer always resets to zero, so starting during a fade-out restarts the fade-in from
        // nothing.
        _time = 0f;
        Particle.Play();
        _sfx.Play();

        if (Alpha.Player.RealPlayer.SimpleGraphic == false)
        {
            // The overlay starts at zero so its lerp toward the negative maximum begins from no
            // effect.
            _water.Intens = 0f;
            _water.enabled = true;
        }
    }

    private void Update()
    {
        // Mirrors the global SFX mute each frame and writes mute only when it differs. The else
        // belongs to the inner if, so nothing runs when the audio source is missing.
        if (_sfx != null) if (SoundManager.Instance.MuteSfx)
        {
            if (_sfx.mute == false) _sfx.mute = true;
        }
        else
        {
            if (_sfx.mute) _sfx.mute = false;
        }

        if (_state == 1)
        {
            _time += Time.deltaTime;
            if (_time >= TRANSITION_TIME)
            {
                // When the fade-in completes, volume and overlay snap to their maxima and the
                // state goes idle, so later frames skip both fade branches.
                if (_sfx != null) _sfx.volume = VOLUME_MAX;

                if (Alpha.Player.RealPlayer.SimpleGraphic == false)
                {
                    _water.Intens = WATER_MAX;
                }

                _state = 0;
                return;
            }

            float t = _time / TRANSITION_TIME;

            // MinMaxCurve is a struct, so the rate is copied, changed and assigned back through
            // the emission module for the change to reach the particle system.
            ParticleSystem.MinMaxCurve rate = Particle.emission.rate;
            rate.constantMax = Mathf.Lerp(PARTICLE_MIN, PARTICLE_MAX, t);
            ParticleSystem.EmissionModule em = Particle.emission;
            em.rate = rate;

            if (_sfx != null) _sfx.volume = Mathf.Lerp(VOLUME_MIN, VOLUME_MAX, t);

            if (Alpha.Player.RealPlayer.SimpleGraphic == false)
            {
                _water.Intens = Mathf.Lerp(WATER_MIN, WATER_MAX, t);
            }
        }
        else if (_state == -1)
        {
            _time += Time.deltaTime;
            if (_time >= TRANSITION_TIME)
            {
                // When the fade-out completes, it stops particles and sound, resets the volume,
                // disables the overlay, then deactivates the object, which StartEffect
                // reactivates.
                Particle.Stop();
                if (_sfx != null)
                {
                    _sfx.Stop();
                    _sfx.volume = VOLUME_MIN;
                }

                if (Alpha.Player.RealPlayer.SimpleGraphic == false)
                {
                    _water.Intens = 0f;
                    _water.enabled = false;
                }

                gameObject.SetActive(false);
                _state = 0;
                return;
            }

            float t = _time / TRANSITION_TIME;

            ParticleSystem.MinMaxCurve rate = Particle.emission.rate;
            rate.constantMax = Mathf.Lerp(PARTICLE_MAX, PARTICLE_MIN, t);
            ParticleSystem.EmissionModule em = Particle.emission;
            em.rate = rate;

            if (_sfx != null) _sfx.volume = Mathf.Lerp(VOLUME_MAX, VOLUME_MIN, t);

            if (Alpha.Player.RealPlayer.SimpleGraphic == false)
            {
                _water.Intens = Mathf.Lerp(WATER_MAX, WATER_MIN, t);
            }
        }
    }
}
