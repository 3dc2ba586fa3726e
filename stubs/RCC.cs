// Stand-in for the vehicle package whose classes start with RCC_ (sold outside any registry): the
// settings GameManager sets, the crash sound GetSideHit makes, and the two car controllers as scripts
// that can be disabled. No car is driven here.
using UnityEngine;

public class RCC_Settings
{
    public enum ControllerType { Keyboard, Mobile }

    public static readonly RCC_Settings Instance = new RCC_Settings();

    public ControllerType controllerType;
    public bool useSteeringWheelForSteering;
    public bool useAccelerometerForSteering;
}

public static class RCC_CreateAudioSource
{
    // A child object named audioName under go, with an AudioSource for the clip, playing at once when
    // playNow.
    public static AudioSource NewAudioSource(GameObject go, string audioName, float minDistance, float maxDistance, float volume, AudioClip audioClip, bool loop, bool playNow, bool destroyAfterFinished)
    {
        GameObject audioObject = new GameObject(audioName);
        audioObject.transform.parent = go.transform;
        AudioSource source = audioObject.AddComponent<AudioSource>();
        source.clip = audioClip;
        if (playNow)
        {
            source.Play();
        }
        return source;
    }
}

public class RCC_CarControllerV3 : MonoBehaviour
{
}

public class RCC_AICarController : MonoBehaviour
{
}
