/*
 * Shakes the Cinemachine camera on this GameObject by setting its Perlin noise amplitude, then
 * zeroing it when the countdown in Update runs out; callers reach it through the static Instance.
 */
using Unity.Cinemachine;
using UnityEngine;

public class CinemachineShake : MonoBehaviour{
    public static CinemachineShake Instance{ get; private set; }
    private CinemachineCamera cinemachineVirtualCamera;
    private float shakeTimer;

    private void Awake(){
        Instance = this;
        cinemachineVirtualCamera = GetComponent<CinemachineCamera>();
    }

    public void ShakeCamera(float intensity, float time){
        cinemachineVirtualCamera.GetComponent<CinemachineBasicMultiChannelPerlin>().AmplitudeGain = intensity;

        // A new call replaces both gain and remaining time, so shakes never stack.
        shakeTimer = time;
    }

    private void Update(){
        if (shakeTimer > 0){
            shakeTimer -= Time.deltaTime;
            if (shakeTimer <= 0f)
                // Time over.
                cinemachineVirtualCamera.GetComponent<CinemachineBasicMultiChannelPerlin>().AmplitudeGain = 0f;
        }
    }
}
