/*
 * Drives the car from on-screen pedal buttons and the arrow keys, and shapes the engine sound from
 * how long a pedal has been held. The button handlers set backPress or gasPress and copy them into
 * GameManager.turnLeft and turnRight. Each physics step, FixedUpdate reads those flags, updates
 * the held-time counter, maps it onto the car AudioSource's volume and pitch, and calls carCtrl's
 * move methods while the game is running. Start starts the engine sound and sets the starting
 * pitch for the current car.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{

    public Car carCtrl;
    public bool backPress;
    public bool gasPress;
    /// <summary>
    /// Seconds of pedal hold, used as the fraction timePressed / timeToMaxPitch that blends sound
    /// from its start to its end values.
    /// </summary>
    float timePressed;
    float timeToMaxPitch = 3f;

    GameData data;

    void Start()
    {
        data = GameData.Get();

        AppSoundManager.Get().PlaySfxCar(Sfx.Type.sfx_Gas);
        AppSoundManager.startPitch = GameSettings.GetPithByCarType(data.currentCar);
    }

    void FixedUpdate()
    {
        // timePressed ramps up while either pedal is held and drops at the same rate once both are
        // released. It stays within 0..timeToMaxPitch (3 s).
        if (backPress || gasPress)
        {
            timePressed += Time.deltaTime;
            // Clamp example: if a step pushes it to 3.02 s, the ratio exceeds 1 and it is set back
            // to exactly 3.
            if (timePressed / timeToMaxPitch > 1f)
            {
                timePressed = timeToMaxPitch;
            }
        }
        else
        {
            // Goes to zero rather than below when the last step would overshoot.
            if (timePressed - Time.deltaTime > 0)
            {
                timePressed -= Time.deltaTime;
            }
            else
            {
                timePressed = 0;
            }
        }
        if (AppSoundManager.car != null)
        {
            if (!GameManager.isGameOver)
            {
                // Example: after 1.5 s of holding, the fraction is 0.5, so volume and pitch sit
                // halfway between their start and end values. Muting zeroes only the volume; pitch
                // keeps following the pedal.
                AppSoundManager.car.volume = AppSoundManager.MuteSfx ? 0f : Mathf.Lerp(AppSoundManager.startVolume, AppSoundManager.endVolume, timePressed / timeToMaxPitch);
                AppSoundManager.car.pitch = Mathf.Lerp(AppSoundManager.startPitch, AppSoundManager.endPitch, timePressed / timeToMaxPitch);
            }
            else
            {
                // After game over the engine sound stops looping and is silenced, and no further
                // input is applied below.
                AppSoundManager.car.loop = false;
                AppSoundManager.car.volume = 0f;
            }
            
        }

        if (!GameManager.isGameOver)
        {
            // Keys and buttons are applied in the same step, so holding both directions calls both
            // move methods.
            if (Input.GetKey(KeyCode.LeftArrow)) carCtrl.doMoveBackward();
            if (Input.GetKey(KeyCode.RightArrow)) carCtrl.doMoveForward();

            if (backPress) carCtrl.doMoveBackward();
            if (gasPress) carCtrl.doMoveForward();
        }
    }

    public void btnBreakPress()
    {
        backPress = true;
        GameManager.turnLeft = true;
    }

    public void btnGasPress()
    {
        gasPress = true;
        GameManager.turnRight = true;
    }

    public void btnBreakNotPress()
    {
        backPress = false;
        GameManager.turnLeft = false;
    }

    public void btnGasNotPress()
    {
        gasPress = false;
        GameManager.turnRight = false;
    }

    /// <summary>
    /// Splits the screen into side zones: with a width of 1000, a touch at x &lt; 300 moves
    /// backward, x &gt; 700 moves forward, and the middle is ignored. Only the first touch that
    /// lands in a side zone acts.
    /// </summary>
    void checkTouchScreen()
    {
        if (Input.touches.Length == 0)
        {
            return;
        }

        foreach (Touch touch in Input.touches)
        {
            if (touch.position.x < Screen.width * 0.3f)
            {
                carCtrl.doMoveBackward();
                return;
            }
            if (touch.position.x > Screen.width * 0.7f)
            {
                carCtrl.doMoveForward();
                return;
            }
        }
    }
}
