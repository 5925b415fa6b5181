/*
 * Gives on-screen buttons the same banking as the arrow keys in PlayerControl. Start finds the
 * Player and its PlayerControl and builds the same right and left target rotations from that
 * component's rotationY and rotationZ. Each button method tweens the plane's rotation and the
 * engine pitch only while activeControl is set.
 */
using UnityEngine;
using DG.Tweening;

public class PlayerControlButton : MonoBehaviour
{
    private GameObject player;
    private AudioManager audioManager;
    private PlayerControl playerControl;

    Vector3 turnRight;
    Vector3 turnLeft;

    public void Start()
    {
        player = GameObject.FindWithTag("Player");
        audioManager = GameObject.FindWithTag("GameManager").GetComponent<AudioManager>();
        playerControl = player.GetComponent<PlayerControl>();

        // Right: yaw +rotationY and roll -rotationZ; left below is the mirror.
        turnRight.x = 0;
        turnRight.y = playerControl.rotationY;
        turnRight.z = -playerControl.rotationZ;

        turnLeft.x = 0;
        turnLeft.y = -playerControl.rotationY;
        turnLeft.z = playerControl.rotationZ;
    }

    public void TurnRight()
    {
        if(playerControl.activeControl)
        {
            player.transform.DOLocalRotate(turnRight, playerControl.rotationTime).SetEase(Ease.OutCubic);
            DOTweenModuleAudio.DOPitch(audioManager.m_PlayerAudio, audioManager.m_EngineSoundPitch + 0.2f, 1f);
        }
    }

    public void TurnLeft()
    {
        if(playerControl.activeControl)
        {
            player.transform.DOLocalRotate(turnLeft, playerControl.rotationTime).SetEase(Ease.OutCubic);
            DOTweenModuleAudio.DOPitch(audioManager.m_PlayerAudio, audioManager.m_EngineSoundPitch + 0.2f, 1f);
        }
    }

    public void TurnStraight()
    {
        if (playerControl.activeControl)
        {
            // Kills any bank tween still running so that it cannot override the rotation back to
            // level.
            player.transform.DOKill();
            player.transform.DOLocalRotate(Vector3.zero, 1f).SetEase(Ease.OutQuad);
            DOTweenModuleAudio.DOPitch(audioManager.m_PlayerAudio, audioManager.m_EngineSoundPitch, 1f);
        }
    }
}
