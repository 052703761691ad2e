/*
 * Pans the camera to a target's x/y while narrowing its field of view, waits backTime, then eases
 * back, with player and stick movement locked until the return finishes. ZoomToTarget records the
 * start position and runs ZoomCoroutine, which chains into ResetCoroutine; ResetCamera runs only
 * the return. Both legs use zoomDuration and the shared originalPosition and originalFOV.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public Camera mainCamera;
    public float zoomFOV = 30f;
    public float zoomDuration = 1f;
    public float backTime = 1.5f;

    private Vector3 originalPosition;
    /// <summary>
    /// Captured once in Start, so every reset returns to the startup FOV rather than the FOV before
    /// the latest zoom.
    /// </summary>
    private float originalFOV;

    private Coroutine zoomCoroutine;

    public PlayerMove playerMove;  // Inspector等で設定
    public StickMove stickMove;

    void Start()
    {
        if (mainCamera == null)
        {
            mainCamera = Camera.main;
        }

        if (playerMove == null)
        {
            playerMove = FindObjectOfType<PlayerMove>();
        }

        originalFOV = mainCamera.fieldOfView;
    }

    public void ZoomToTarget(Transform target)
    {
        if (zoomCoroutine != null)
        {
            StopCoroutine(zoomCoroutine);
        }

        // Overwritten on each call, so a zoom begun mid-zoom returns to the partly zoomed spot,
        // not the first one.
        originalPosition = mainCamera.transform.position;
        zoomCoroutine = StartCoroutine(ZoomCoroutine(target));
    }
    IEnumerator ZoomCoroutine(Transform target)
    {
        if (playerMove != null)
        {
            playerMove.SetCanMove(false);
        }
        if (stickMove != null)
        {
            stickMove.SetCanMove(false);
        }

        Vector3 targetPosition = new Vector3(target.position.x, target.position.y, mainCamera.transform.position.z);
        float elapsed = 0f;
        float startFOV = mainCamera.fieldOfView;
        Vector3 startPosition = mainCamera.transform.position;

        // ズームイン
        while (elapsed < zoomDuration)
        {
            elapsed += Time.deltaTime;
            // t passes 1 on the last frame (elapsed 1.02 with duration 1), but Lerp clamps it, so
            // the camera lands exactly on the goal.
            float t = elapsed / zoomDuration;

            mainCamera.transform.position = Vector3.Lerp(startPosition, targetPosition, t);
            mainCamera.fieldOfView = Mathf.Lerp(startFOV, zoomFOV, t);

            yield return null;
        }

        // 少し待つ（任意）
        yield return new WaitForSeconds(backTime);

        // ズームアウトして元の位置・FOVに戻す
        // Held in zoomCoroutine, so a new zoom or ResetCamera stops this reset too.
        yield return zoomCoroutine = StartCoroutine(ResetCoroutine());

    }


    public void ResetCamera()
    {
        if (zoomCoroutine != null)
        {
            StopCoroutine(zoomCoroutine);
        }
        if (playerMove != null)
        {
            playerMove.SetCanMove(false);
        }
        // Not kept in zoomCoroutine, so a later ZoomToTarget cannot stop this run.
        StartCoroutine(ResetCoroutine());
    }

    IEnumerator ResetCoroutine()
    {
        float elapsed = 0f;
        float startFOV = mainCamera.fieldOfView;
        Vector3 startPosition = mainCamera.transform.position;

        while (elapsed < zoomDuration)
        {
            elapsed += Time.deltaTime;
            float t = elapsed / zoomDuration;

            mainCamera.transform.position = Vector3.Lerp(startPosition, originalPosition, t);
            mainCamera.fieldOfView = Mathf.Lerp(startFOV, originalFOV, t);

            yield return null;
        }

        // Reached only when a reset runs to the end; a reset stopped by a new zoom leaves movement
        // locked until that zoom's own reset ends.
        if (playerMove != null)
        {
            playerMove.SetCanMove(true);
        }
        if (stickMove != null)
        {
            stickMove.SetCanMove(true);
        }
    }
}
