/*
 * Keeps one shared instance that plays named sound effects. The first instance to wake becomes the
 * static singleton returned by GetInstance, and later copies destroy their own game object.
 * PlaySound maps a name to one of the assigned clips and plays it at the main camera's position.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Stays null until the first Awake runs, so anything calling GetInstance before then gets
    /// null.
    /// </summary>
    private static AudioManager s_instance = null;

    public AudioClip collect;
    public AudioClip drop;
    public AudioClip press;
    public AudioClip smash0;
    public AudioClip smash1;
    public AudioClip gullu;
    public AudioClip gulluOye;
    public AudioClip gulluNavaAyan;

    public static AudioManager GetInstance()
    {
        return s_instance;
    }

    void Awake()
    {
        if (s_instance != null)
        {
            // Destroys the whole game object, not just this component, so a duplicate manager does
            // not linger in the scene.
            Destroy(gameObject);
        }
        else
        {
            s_instance = this;
        }
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Matching is exact and case-sensitive, and a name that matches none of the eight clips plays
    /// nothing. A null name throws because Equals is called on it, and Camera.main needs a camera
    /// tagged as main.
    /// </summary>
    public void PlaySound(string sound)
    {
        if (sound.Equals("collect"))
        {
            AudioSource.PlayClipAtPoint(collect, Camera.main.transform.localPosition);
        }
        else if (sound.Equals("drop"))
        {
            AudioSource.PlayClipAtPoint(drop, Camera.main.transform.localPosition);
        }
        else if (sound.Equals("press"))
        {
            AudioSource.PlayClipAtPoint(press, Camera.main.transform.localPosition);
        }
        else if (sound.Equals("smash0"))
        {
            AudioSource.PlayClipAtPoint(smash0, Camera.main.transform.localPosition);
        }
        else if (sound.Equals("smash1"))
        {
            AudioSource.PlayClipAtPoint(smash1, Camera.main.transform.localPosition);
        }
        else if (sound.Equals("gullu"))
        {
            AudioSource.PlayClipAtPoint(gullu, Camera.main.transform.localPosition);
        }
        else if (sound.Equals("gulluOye"))
        {
            AudioSource.PlayClipAtPoint(gulluOye, Camera.main.transform.localPosition);
        }
        else if (sound.Equals("gulluNavaAyan"))
        {
            AudioSource.PlayClipAtPoint(gulluNavaAyan, Camera.main.transform.localPosition);
        }
    }
}
