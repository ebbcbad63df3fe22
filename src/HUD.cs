/*
 * Each frame, writes the current score, the profile's high score and the multiplier as "Nx" into
 * GUI texts, then advances up to three animations driven by flags. OnEnable registers handlers for
 * the "score" and "multiplier" events, which GameManager fires from AddScore and AddMultiplier;
 * OnDisable removes them. A score event restarts a colour flash and a horizontal scale shake of
 * the score container. A multiplier event restarts the shake of the multiplier icon. Each shake
 * moves localScale.x back and forth between two values and stops after a fixed number of arrivals.
 */
using UnityEngine;
public class HUD : MonoBehaviour
{
    [SerializeField]
    private Transform _scoreContainer;

    [SerializeField]
    private Transform _highScoreContainer;

    [SerializeField]
    private Transform _multiplierContainer;

    [SerializeField]
    private GUIText _scoreContainerText;

    [SerializeField]
    private GUIText _highScoreContainerText;

    [SerializeField]
    private GUIText _multiplierContainerText;

    private Transform _scoreContainerTrans;

    private Transform _highScoreContainerTrans;

    private Transform _multiplierContainerTrans;

    private bool _multiplierIconShaking;

    private int _multiplierShakeCounter;

    private bool _scoreShaking;

    private int _scoreShakeCounter;

    private bool _scoreFlashing;

    private float _scoreFlashTimer;

    /// <summary>
    /// Each shake animation keeps its own velocity, so both can run at once.
    /// </summary>
    private float _yVelocity = 1f;

    private float _multiplierVelocity = 1f;

    /// <summary>
    /// The icon shake alternates between 0.7 and 0.56. The score shake alternates between 0.5 and
    /// 0.35.
    /// </summary>
    private float _multiplierIconTarget = 0.7f;

    private float _scoreShakeTarget = 0.5f;

    /// <summary>
    /// Length of the colour flash in seconds.
    /// </summary>
    private float _scoreFlashTime = 0.5f;

    private void Start()
    {
    }

    private void Update()
    {
        Profile profile = ProfileManager.GetCurrentProfile();
        // Text is rewritten every frame, not only when events arrive. It depends on
        // GameManager.Instance and the current profile both being available.
        this._scoreContainerText.text = GameManager.Instance.CurrentScore.ToString();
        this._highScoreContainerText.text = "High Score: " + profile.GetHighScore().ToString();
        this._multiplierContainerText.text = GameManager.Instance.Multiplier.ToString() + "x";
        if(this._multiplierIconShaking)
        {
            this.ShakeMultiplierIcon();
        }
        if(this._scoreShaking)
        {
            this.ShakeScore();
        }
        if(this._scoreFlashing)
        {
            this.FlashScore();
        }
    }

    private void OnEnable()
    {
        EventManager.Register("score", new EventManager.EventHandler(this.OnScoreChange));
        EventManager.Register("multiplier", new EventManager.EventHandler(this.OnMultiplierChange));
    }

    private void OnDisable()
    {
        EventManager.Unregister("score", new EventManager.EventHandler(this.OnScoreChange));
        EventManager.Unregister("multiplier", new EventManager.EventHandler(this.OnMultiplierChange));
    }

    private void OnScoreChange(EventMessage msg)
    {
        this._scoreFlashing = true;
        // A new score event restarts the flash from red and clears the shake count. The target and
        // velocity are kept, so the shake continues from the current scale.
        this._scoreFlashTimer = 0f;
        this._scoreShaking = true;
        this._scoreShakeCounter = 0;
    }

    private void OnMultiplierChange(EventMessage msg)
    {
        this._multiplierIconShaking = true;
        this._multiplierShakeCounter = 0;
    }

    private void FlashScore()
    {
        // Colour bands: red below 0.1 s, blue 0.1–0.2, yellow 0.2–0.3, green 0.3–0.4. At exactly
        // 0.1, 0.2 or 0.3, and from 0.4 to 0.5, no branch matches and the colour stays as it was.
        if(this._scoreFlashTimer < 0.1f)
        {
            this._scoreContainerText.material.color = Color.red;
        }
        else
        {
            if(this._scoreFlashTimer > 0.1f && this._scoreFlashTimer < 0.2f)
            {
                this._scoreContainerText.material.color = Color.blue;
            }
            else
            {
                if(this._scoreFlashTimer > 0.2f && this._scoreFlashTimer < 0.3f)
                {
                    this._scoreContainerText.material.color = Color.yellow;
                }
                else
                {
                    if(this._scoreFlashTimer > 0.3f && this._scoreFlashTimer < 0.4f)
                    {
                        this._scoreContainerText.material.color = Color.green;
                    }
                }
            }
        }
        // The timer advances after the colour is chosen, so the first frame of a flash is always
        // red. Once past 0.5 s, the text returns to white.
        this._scoreFlashTimer += Time.deltaTime;
        if(this._scoreFlashTimer > this._scoreFlashTime)
        {
            this._scoreFlashing = false;
            this._scoreContainerText.material.color = Color.white;
            this._scoreFlashTimer = 0f;
        }
    }

    private void ShakeScore()
    {
        Vector3 vector = this._scoreContainer.localScale;
        // deltaTime is passed as the constant 1, so the animation takes one fixed step per frame.
        // Its length in seconds therefore depends on frame rate, and the small max speed limits
        // how far each step moves.
        float num = Mathf.SmoothDamp(vector.x, this._scoreShakeTarget, ref this._yVelocity, 0.5f, 0.05f, 1f);
        if(Mathf.Abs(num - this._scoreShakeTarget) < 0.01f)
        {
            num = this._scoreShakeTarget;
            // The exact float comparison works because the target is only ever assigned these
            // literals.
            if(this._scoreShakeTarget == 0.5f)
            {
                this._scoreShakeTarget = 0.35f;
            }
            else
            {
                this._scoreShakeTarget = 0.5f;
            }
            this._scoreShakeCounter++;
            // Starting toward 0.5: the first arrival flips the target to 0.35 and the second ends
            // the shake. Scale is forced to 0.35 and the target is left at 0.5 for the next shake.
            if(this._scoreShakeCounter >= 2)
            {
                this._scoreShaking = false;
                this._scoreShakeCounter = 0;
                num = 0.35f;
            }
        }
        vector.x = num;
        this._scoreContainer.localScale = vector;
    }

    private void ShakeMultiplierIcon()
    {
        Vector3 vector = this._multiplierContainer.localScale;
        float num = Mathf.SmoothDamp(vector.x, this._multiplierIconTarget, ref this._multiplierVelocity, 0.5f, 0.01f, 1f);
        if(Mathf.Abs(num - this._multiplierIconTarget) < 0.01f)
        {
            num = this._multiplierIconTarget;
            if(this._multiplierIconTarget == 0.7f)
            {
                this._multiplierIconTarget = 0.56f;
            }
            else
            {
                this._multiplierIconTarget = 0.7f;
            }
            this._multiplierShakeCounter++;
            // Four arrivals (0.7, 0.56, 0.7, 0.56) end the shake. Scale is left at 0.56 and the
            // target at 0.7.
            if(this._multiplierShakeCounter >= 4)
            {
                this._multiplierIconShaking = false;
                this._multiplierShakeCounter = 0;
                num = 0.56f;
            }
        }
        vector.x = num;
        this._multiplierContainer.localScale = vector;
    }
}
