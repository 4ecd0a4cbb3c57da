/*
 * Drives the main camera: once the player lands it eases toward a point ahead of the player inside
 * horizontal and vertical bounds, applies the level's rotation mode every frame, and switches
 * between two cameras. PlatformLevel configures it through UpdateCamera. Player calls Follow on
 * its first collision after Play and PlayerJump on each jump. GameManager calls Stop when a level
 * ends and Reset before the next one. Follow also starts a short shake coroutine, which shares the
 * transform with the follow and rotation code.
 */
using System.Collections;
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    public Camera FirstCamera;

    public Camera SecondCamera;

    [Tooltip("the X distance of the Player and Camera")]
    public float offsetX = 3f;

    [Tooltip("How smooth the camera follow the player, lower is better")]
    public float smooth = 0.1f;

    [Tooltip("Limited positon up")]
    public float limitedUp = 3f;

    [Tooltip("Limited positon down")]
    public float limitedDown = 1f;

    /// <summary>
    /// Left bound of the follow clamp; it stays at zero, while limitedRight is recomputed in
    /// Follow.
    /// </summary>
    private float limitedLeft;

    private float limitedRight = 10f;

    public float rotateSpeed = 50f;

    public float rotatePingPong = 25f;

    public float speedPingPong = 60f;

    private bool limitedVertical = true;

    [HideInInspector]
    private bool allowFollow;

    private Transform player;

    private float playerX;

    private float playerY;

    private Vector3 originalPos;

    [Header("Camera Shake")]
    public bool shakePosition;

    public bool shakeRotation;

    public float shakeIntensity = .5f;
    public float shakeDecay = 0.05f;
    private Vector3 shakeStartPos;
    private Quaternion shakeStartRot;
    private bool isShakeRunning;

    private void Awake()
    {
       // The second camera's object is switched on but its Camera component is off, so later code
       // only needs to toggle enabled flags.
       SecondCamera.gameObject.SetActive(true);
       SecondCamera.enabled = false;
    }

    private void Start()
    {
        originalPos = transform.position;
    }

    public void Follow()
    {
        player = FindObjectOfType<Player>().transform;
        allowFollow = true;
        // The right bound sits 2.5 units before the finish point, e.g. a finish at x = 50 stops
        // the camera at 47.5.
        limitedRight = FindObjectOfType<FinishPoint>().transform.position.x - 2.5f;
        DoShake();
    }

    private void Update()
    {
        // Runs every frame whatever the game state; the left and right modes add rotateSpeed
        // degrees per second around the camera's own position, so they spin on from whatever angle
        // is current.
        if (GameManager.instance.cameraRotate == GameManager.CameraRotate.RotateLeft)
        {
            transform.RotateAround(transform.position, Vector3.forward, -rotateSpeed * Time.deltaTime);
        }
        else if (GameManager.instance.cameraRotate == GameManager.CameraRotate.RotateRight)
        {
            transform.RotateAround(transform.position, Vector3.forward, rotateSpeed * Time.deltaTime);
        }
        else if (GameManager.instance.cameraRotate == GameManager.CameraRotate.PingPong)
        {
            // PingPong overwrites the whole rotation, so the angle set by UpdateCamera is lost in
            // this mode. With speedPingPong 60 and rotatePingPong 25, at Time.time 1 PingPong(60,
            // 50) returns 40, giving 15 degrees; the angle swings between -25 and 25.
            transform.rotation = Quaternion.Euler(0f, 0f, Mathf.PingPong(speedPingPong * Time.time, rotatePingPong * 2f) - rotatePingPong);
        }
    }

    public void UpdateCamera(float rotate, float size)
    {
        switch (GameManager.instance.cameraMode)
        {
            case GameManager.CameraMode.FirstCamera:
                FirstCamera.enabled = true;
                SecondCamera.enabled = false;
                break;
            case GameManager.CameraMode.SecondCamera:
                FirstCamera.enabled = false;
                SecondCamera.enabled = true;
                break;
            // SwitchCamera starts on the first camera; PlayerJump then alternates the two.
            case GameManager.CameraMode.SwitchCamera:
                FirstCamera.enabled = true;
                SecondCamera.enabled = false;
                break;
        }

        // Mirror mode flips the player to negative y, which the limitedDown..limitedUp clamp would
        // never reach, so vertical clamping is dropped.
        if (GameManager.instance.playerMode == GameManager.PlayerMode.Mirror)
        {
            limitedVertical = false;
        }
        else
        {
            limitedVertical = true;
        }

        // Rotate is relative, so the angle adds to the current rotation; Reset returns rotation to
        // identity before the next level applies its own.
        transform.Rotate(Vector3.forward, rotate);

        // Zoom goes to the camera on this object and to the second camera, so switching keeps the
        // same view size.
        GetComponent<Camera>().orthographicSize = size;
        SecondCamera.orthographicSize = size;
    }

    public void PlayerJump()
    {
        if (GameManager.instance.cameraMode == GameManager.CameraMode.SwitchCamera)
        {
            if (FirstCamera.enabled)
            {
                FirstCamera.enabled = false;
                SecondCamera.enabled = true;
            }
            else
            {
                FirstCamera.enabled = true;
                SecondCamera.enabled = false;
            }
        }
    }

    private void FixedUpdate()
    {
        if (allowFollow)
        {
            // Example: a player at x = 10 with offsetX 3 gives a target of 13; a player at 46
            // gives 49, which is clamped to limitedRight.
            playerX = Mathf.Clamp(player.position.x + offsetX, limitedLeft, limitedRight);

            if (limitedVertical)
            {
                playerY = Mathf.Clamp(player.position.y, limitedDown, limitedUp);
            }
            else
            {
                playerY = player.position.y;
            }

            // Lerp with a fixed factor closes the same fraction of the gap each physics step: with
            // smooth 0.1 a 10-unit gap shrinks by 1, then by 0.9, and so on. Z is kept, so the
            // camera stays at its depth.
            transform.position = Vector3.Lerp(transform.position, new Vector3(playerX, playerY, transform.position.z), smooth);
        }
    }

    public void Stop()
    {
        allowFollow = false;
    }

    public void Reset()
    {
        // Restores the position captured in Start.
        transform.position = originalPos;
        transform.rotation = Quaternion.identity;
    }

    public void DoShake()
    {
        // The start pose is captured on every call, even if a shake is already running and the new
        // coroutine then exits at once.
        shakeStartPos = transform.position;
        shakeStartRot = transform.rotation;
        StartCoroutine("ProcessShake");
    }

    IEnumerator ProcessShake()
    {
        // The flag stops two shakes from moving the transform at the same time.
        if (!isShakeRunning)
        {
            isShakeRunning = true;
            float intensity = shakeIntensity;
            // With intensity 0.5 and decay 0.05 the loop runs for about ten frames, one random
            // offset per frame because of yield return null.
            while (intensity > 0)
            {
                //Shake Position
                if (shakePosition)
                {
                    transform.position = shakeStartPos + Random.insideUnitSphere * intensity;
                }
                //Shake Rotation
                if (shakeRotation)
                {
                    transform.rotation = new Quaternion(shakeStartRot.x + Random.Range(-intensity, intensity) * .2f,
                    shakeStartRot.y + Random.Range(-intensity, intensity) * .2f,
                    shakeStartRot.z + Random.Range(-intensity, intensity) * .2f,
                    shakeStartRot.w + Random.Range(-intensity, intensity) * .2f);
                }

                intensity -= shakeDecay;

                yield return null;
            }
            isShakeRunning = false;
            if (shakeRotation)
            {
                transform.rotation = shakeStartRot;
            }

            // Afterwards x is set to zero while y and z keep their current values; the follow in
            // FixedUpdate then pulls the camera back toward its target.
            transform.position = new Vector3(0f, transform.position.y, transform.position.z);
        }
    }
}
