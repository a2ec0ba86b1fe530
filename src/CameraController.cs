/*
 * Configures a Cinemachine virtual camera from shared data and runs a fading camera shake through
 * its Perlin noise component. StartShakeCamera records the factor, duration and start time. Each
 * Update then scales the amplitude and frequency gains down linearly to zero over that duration
 * before calling EndShakeCamera, and holds both gains at zero whenever no shake is running. Awake
 * sets the static Instance and caches the noise component that Update depends on.
 */
using UnityEngine;
using Cinemachine;

[System.Serializable]
public class PosRot
{
  public Vector3 pos;
  public Quaternion rot;
  public PosRot(Vector3 _pos, Quaternion _rot)
  {
    pos = _pos;
    rot = _rot;
  }
}

public class CameraController : MonoBehaviour
{
  public static CameraController Instance;
  public CinemachineVirtualCamera cinemachineVirtualCamera;
  public CinemachineBasicMultiChannelPerlin noise;
  private bool shaking;
  private float currentDuration;
  private float shakeStartTime;

  public float shakeAmplitude = 1f;
  public float shakeFrequency = 6f;
  private float currentFactor = 1f;

  void Awake()
  {
    Instance = this;
    noise = cinemachineVirtualCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
  }

  public void SetParams()
  {
    cinemachineVirtualCamera.m_Lens.FieldOfView = DataHolder.Data.CameraFOV;
    cinemachineVirtualCamera.GetCinemachineComponent<CinemachineTransposer>().m_FollowOffset = new Vector3(DataHolder.Data.CameraXpos, DataHolder.Data.CameraYpos, DataHolder.Data.CameraZpos);
	cinemachineVirtualCamera.GetCinemachineComponent<CinemachineComposer>().m_ScreenX = DataHolder.Data.playerX;
	cinemachineVirtualCamera.GetCinemachineComponent<CinemachineComposer>().m_ScreenY = DataHolder.Data.playerY;
  }

  void Update()
  {

    if (shaking)
    {
      // Progress is clamped to 0..1. For example, 0.3 s into a 1.2 s shake gives t = 0.25, so the
      // gains run at 75% of base times factor.
      float t = Mathf.Clamp01((Time.time - shakeStartTime) / currentDuration);

      if (t == 1)
      {
        EndShakeCamera();
      }
      else
      {
        float s = currentFactor * (1 - t);
        noise.m_AmplitudeGain = shakeAmplitude * s;
        noise.m_FrequencyGain = shakeFrequency * s;
      }

    }
    else
    {
      noise.m_AmplitudeGain = 0;
      noise.m_FrequencyGain = 0;
    }
  }

  public void StartShakeCamera(float factor, float duration)
  {
    currentDuration = duration;
    currentFactor = factor;

    // Store the start time
    shakeStartTime = Time.time;

    shaking = true;
  }

  public void EndShakeCamera()
  {
    shaking = false;
  }
}
