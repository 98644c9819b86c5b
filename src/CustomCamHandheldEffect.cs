/*
 * Gives the camera a handheld drift by picking a random pivot target every frequency seconds
 * within the min/max ranges and easing the first Perlin noise component found in the scene toward
 * it each frame.
 */
using Unity.Cinemachine;
using UnityEngine;
using Random = UnityEngine.Random;

public class CustomCamHandheldEffect : MonoBehaviour
{
    [Header("OffsetXPos")]
    [SerializeField] private float minX;
    [SerializeField] private float maxX;
    [Header("OffsetYPos")]
    [SerializeField] private float minY;
    [SerializeField] private float maxY;
    [Header("Intensity")]
    [SerializeField] private float lerpSpeed;
    [SerializeField] private float frequency;
    
    private float rndX;
    private float rndY;
    private float count;
    private CinemachineBasicMultiChannelPerlin _cinemachineBasicMultiChannelPerlin;
    
    void Start()
    {
        // This is the first such component in the scene, not necessarily one on this object.
        _cinemachineBasicMultiChannelPerlin = FindFirstObjectByType<CinemachineBasicMultiChannelPerlin>();
    }
    
    void Update()
    {
        // On the frame count reaches frequency, it resets and picks a new target instead of adding
        // time.
        if (count < frequency)
        {
            count += Time.deltaTime;
        }
        else
        {
            count = 0f;
            RefreshRandomPoint();
        }

        // Lerp by lerpSpeed times deltaTime closes a fraction of the remaining gap each frame:
        // with 5 and 0.02 that is 10%; the target stays at 0,0 until the first refresh.
        _cinemachineBasicMultiChannelPerlin.PivotOffset.x = Mathf.Lerp(_cinemachineBasicMultiChannelPerlin.PivotOffset.x, rndX, lerpSpeed * Time.deltaTime);
        _cinemachineBasicMultiChannelPerlin.PivotOffset.y = Mathf.Lerp(_cinemachineBasicMultiChannelPerlin.PivotOffset.y, rndY, lerpSpeed * Time.deltaTime);
    }
    
    private void RefreshRandomPoint()
    {
        rndX = Random.Range(minX, maxX);
        rndY = Random.Range(minY, maxY);
    }
}
