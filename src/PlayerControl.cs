/*
 * Moves the player plane forward and banks it with the arrow keys. Start ramps currentSpeed from
 * its current value to playerMaxSpeed over four seconds with a tween, and Update moves the plane
 * by that speed and holds its x position between minX and maxX. FixedUpdate uses the left and
 * right flags so that each key press starts its banking tween only once. Releasing the key kills
 * the tweens on the transform, eases the plane back to level and returns the engine pitch kept by
 * AudioManager. Banking needs activeControl, which Start clears, and a time scale of at least 1.
 */
using DG.Tweening;
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    [Header("Speed")]
    public float playerMaxSpeed;
    public float currentSpeed;
    [Header("Rotating")]
    public float rotationY;
    public float rotationZ;
    public float rotationTime;
    [Header("Control&Limit")]
    public float Height;
    public float minX;
    public float maxX;
    public bool activeControl;     //비행기 컨트롤이 가능한지

    private GameObject manager;
    private GameManager gameManager;
    private AudioManager audioManager;

    //비행기 회전
    Vector3 turnRight;
    Vector3 turnLeft;
    Vector3 clampPosition;
    /// <summary>
    /// These flags record which bank tween is active, so a held key does not restart the tween on
    /// every physics step.
    /// </summary>
    bool left;
    bool right;

    Transform transform;

    public void Start()
    {
        manager = GameObject.FindWithTag("GameManager");
        gameManager = manager.GetComponent<GameManager>();
        audioManager = manager.GetComponent<AudioManager>();
        transform = GetComponent<Transform>();

        //비행기 회전 값 정리
        turnRight.x = 0;
        // A right bank yaws by +rotationY and rolls by -rotationZ, and a left bank mirrors both
        // signs.
        turnRight.y = rotationY;
        turnRight.z = -rotationZ;

        turnLeft.x = 0;
        turnLeft.y = -rotationY;
        turnLeft.z = rotationZ;

        left = false;
        right = false;

        // Control starts off, so the arrow keys do nothing until other code sets this flag.
        activeControl = false;

        //플레이어 스피드 트윈
        DOTween.To(() => currentSpeed, x => currentSpeed = x, playerMaxSpeed, 4f).SetEase(Ease.InOutQuad);
    }
    private void Update()
    {
        //비행기 이동
        if (Time.timeScale >= 1 && currentSpeed > 0f)
        {
            // Translate moves along the plane's own forward axis, so the yaw from banking also
            // carries the plane sideways.
            transform.Translate(Vector3.forward * Time.deltaTime * currentSpeed);
        }

        //플레이어 이동 제한
        if(transform.position.x > minX || transform.position.x < maxX)
        {
            // Only x is limited; y and z are copied over unchanged.
            clampPosition.x = Mathf.Clamp(transform.position.x, minX, maxX);
            clampPosition.y = transform.position.y;
            clampPosition.z = transform.position.z;
            transform.position = clampPosition;
        }

    }
    public void FixedUpdate()
    {
        //비행기 회전
        if (Time.timeScale >= 1 && activeControl)
        {
            if (Input.GetKey(KeyCode.RightArrow) && right == false && activeControl == true)
            {
                right = true;
                transform.DOLocalRotate(turnRight, rotationTime).SetEase(Ease.OutCubic);
                // Banking raises the engine pitch to 0.2 above the base pitch over one second.
                DOTweenModuleAudio.DOPitch(audioManager.m_PlayerAudio, audioManager.m_EngineSoundPitch + 0.2f, 1f);
            }
            if (!Input.GetKey(KeyCode.RightArrow) && right == true && activeControl == true)
            {
                // Killing the running bank tween first stops it from fighting the rotation back to
                // level; both flags are then cleared so either key can start a new bank.
                transform.DOKill();
                transform.DOLocalRotate(Vector3.zero, 1f).SetEase(Ease.OutQuad);
                DOTweenModuleAudio.DOPitch(audioManager.m_PlayerAudio, audioManager.m_EngineSoundPitch, 1f);
                right = false;
                left = false;
            }

            if (Input.GetKey(KeyCode.LeftArrow) && left == false && activeControl == true)
            {
                left = true;
                transform.DOLocalRotate(turnLeft, rotationTime).SetEase(Ease.OutCubic);
                DOTweenModuleAudio.DOPitch(audioManager.m_PlayerAudio, audioManager.m_EngineSoundPitch + 0.2f, 1f);
            }
            if (!Input.GetKey(KeyCode.LeftArrow) && left == true && activeControl == true)
            {
                transform.DOKill();
                transform.DOLocalRotate(Vector3.zero, 1f).SetEase(Ease.OutQuad);
                DOTweenModuleAudio.DOPitch(audioManager.m_PlayerAudio, audioManager.m_EngineSoundPitch, 1f);
                left = false;
                right = false;
            }
        }
    }
}
