/*
 * Runs the title intro, stepping an Animator from an igloo logo to a game logo, where a key press
 * skips the current stage. Once GameConfig marks the intro played, later loads go straight to
 * Ready and start music. Music alternates between two AudioSources, switching once the current one
 * passes 192 seconds.
 */
using UnityEngine;

public class IntroController : MonoBehaviour
{
    public Animator anim;

    #region Animation
    //0 = nothing, 1= igloo, 2= logo, 3=finished
    private IntroState state;
    enum IntroState { Start = 0, IglooLogo, GameLogo, Ready }
    #endregion

    #region Audio
    public AudioSource AS1;
    public AudioSource AS2;
    private AudioSource currentAS;

    public float settime;
    #endregion

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        anim.enabled = false;
        currentAS = AS1;
        if (!GameConfig.IntroAnimationPlayed)
        {
            PlayIntro();
        }
        else
        {
            state = IntroState.Ready;
            currentAS.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {
        #region Animation

        // Skip input is read only until the intro has finished, and a key pressed in the Start or
        // Ready state matches no case.
        if (!GameConfig.IntroAnimationPlayed)
            if (Input.anyKeyDown)
            {
                switch (state)
                {
                    case IntroState.IglooLogo:
                        IglooLogoEnd();
                        break;
                    case IntroState.GameLogo:
                        GameLogoEnd();
                        break;
                }
            }
        #endregion

        #region Audio

        // After seeking, settime is reset to -1, so each positive value seeks only once and zero
        // or negative values are ignored.
        if (settime != currentAS.time && settime > 0)
        {
            currentAS.time = settime;
            settime = -1;
        }

        if (currentAS.time >= 192)
        {
            if (currentAS == AS1)
                currentAS = AS2;
            else
                currentAS = AS1;
            currentAS.time = 0;
            currentAS.Play();
        }
        #endregion
    }

    #region Animation
    void PlayIntro()
    {
        state = IntroState.IglooLogo;
        anim.enabled = true;
        anim.Play("animIglooIntro");
    }
    #endregion

    #region Audio
    //Play the audio when the animation gets to the first stop
    public void IglooLogoEnd()
    {
        state = IntroState.GameLogo;
        anim.Play("animLogoIntro");
        currentAS.Play();
    }

    public void GameLogoEnd()
    {
        state = IntroState.Ready;
        //It doesnt look like this gets called everytime so lets stop the animator now
        anim.Play("animLogoIntro", 0, 1f);
        anim.Update(0);
        anim.enabled = false;
        GameConfig.IntroAnimationPlayed = true;
    }

    #endregion
}
