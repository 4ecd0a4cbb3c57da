/*
 * Drives one level's platform. On Start it copies its own player, camera and rotation settings
 * into GameManager and pushes its speed and zoom to Player and CameraManager. It then slides to
 * the world origin and starts play when it arrives. After Disappear it waits half a second, slides
 * 12 units left, asks GameManager for the next platform and destroys itself.
 */
using System.Collections;
using UnityEngine;

public class PlatformLevel : MonoBehaviour
{
    /// <summary>
    /// These enums repeat GameManager's, and Start maps them case by case, so both sets must keep
    /// matching members.
    /// </summary>
    public enum PlayerMode { Jump, Mirror, Gravity };

    [Tooltip("Normal: jump normal, Mirror: switch player top and down of the platform, Gravity: change the gravity")]
    public PlayerMode playerMode;

    public enum CameraMode { FirstCamera, SecondCamera, SwitchCamera };

    public CameraMode cameraMode;

    public enum CameraRotate { None, RotateLeft, RotateRight, PingPong };

    public CameraRotate cameraRotate;

    [Tooltip("Rotate the camera")]
    public float cameraRotateAngle;

    [Tooltip("Camera zoom")]
    public float cameraSize = 3.6f;

    private bool isShowUp;

    private bool isDisappear;
    private Vector3 DisappearPos;

    public float speed = 10f;

    public float playerSpeed = 3.5f;

    private void Start()
    {
        //Player mode
        switch (playerMode)
        {
            case PlayerMode.Jump:
                GameManager.instance.playerMode = GameManager.PlayerMode.Jump;
                break;
            case PlayerMode.Mirror:
                GameManager.instance.playerMode = GameManager.PlayerMode.Mirror;
                break;
            case PlayerMode.Gravity:
                GameManager.instance.playerMode = GameManager.PlayerMode.Gravity;
                break;
            default:
                break;
        }

        //Camera mode
        switch (cameraMode)
        {
            case CameraMode.FirstCamera:
                GameManager.instance.cameraMode = GameManager.CameraMode.FirstCamera;
                break;
            case CameraMode.SecondCamera:
                GameManager.instance.cameraMode = GameManager.CameraMode.SecondCamera;
                break;
            case CameraMode.SwitchCamera:
                GameManager.instance.cameraMode = GameManager.CameraMode.SwitchCamera;
                break;
            default:
                break;
        }

        //Camera rotate
        switch (cameraRotate)
        {
            case CameraRotate.RotateLeft:
                GameManager.instance.cameraRotate = GameManager.CameraRotate.RotateLeft;
                break;
            case CameraRotate.RotateRight:
                GameManager.instance.cameraRotate = GameManager.CameraRotate.RotateRight;
                break;
            case CameraRotate.PingPong:
                GameManager.instance.cameraRotate = GameManager.CameraRotate.PingPong;
                break;
            default:
                // None falls to default and is written explicitly, so a level without rotation
                // clears the mode left by the previous level.
                GameManager.instance.cameraRotate = GameManager.CameraRotate.None;
                break;
        }

        FindObjectOfType<Player>().speed = playerSpeed;
        // UpdateCamera runs after the modes above are set, because it reads GameManager's camera
        // and player modes.
        FindObjectOfType<CameraManager>().UpdateCamera(cameraRotateAngle, cameraSize);
    }

    private void Update()
    {
        if (!isShowUp)
        {
            //Move
            transform.position = Vector3.MoveTowards(transform.position, Vector3.zero, speed * Time.deltaTime);

            //OK
            if (Vector3.Distance(transform.position, Vector3.zero) < 0.1f)
            {
                // Within 0.1 units the platform snaps exactly to the origin and lets GameManager
                // start play; isShowUp makes this happen only once.
                isShowUp = true;
                transform.position = Vector3.zero;
                GameManager.instance.Play();
            }
        }

        //Disappear
        if (isDisappear)
        {
            transform.position = Vector3.MoveTowards(transform.position, DisappearPos, speed * Time.deltaTime);

            if (Vector3.Distance(transform.position, DisappearPos) < 0.1f)
            {
                // Disabling first keeps Update from calling CreatePlatform again on the next
                // frame, because Destroy only takes effect at the end of this frame.
                enabled = false;
                GameManager.instance.CreatePlatform();
                Destroy(gameObject);
            }
        }
    }

    public void Disappear()
    {
        StartCoroutine(WaitAndDisappear());
    }

    IEnumerator WaitAndDisappear()
    {
        yield return new WaitForSeconds(0.5f);
        // Example: from the origin the target is (-12, 0, 0), which takes 1.2 s to reach at speed
        // 10.
        DisappearPos = new Vector3(transform.position.x - 12f, transform.position.y, transform.position.z);
        isDisappear = true;
    }

}
