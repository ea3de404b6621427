using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public GameObject bgMusicSet;
    private UserProfile userProfile;
    // Use this for initialization
    void Start()
    {
        userProfile = UserProfile.Instance();
    }

    // Update is called once per frame
    void Update()
    {
        // Applied every frame, so a change to BgMusicSet shows on the next frame.
        bgMusicSet.SetActive(userProfile.BgMusicSet);
    }
}
