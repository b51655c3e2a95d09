/*
 * Holds the game's audio clips and two AudioSources, one for music and one for effects, in a
 * single persistent instance reached through Link. Music methods switch the background source's
 * clip, and effect methods reuse the one effects source. Starting a new effect therefore cuts off
 * any effect still playing. Muting works on both sources at once.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{

    [Header("Audio clip")]
    public AudioClip BackGame;
    public AudioClip BackMenu;
    public AudioClip Eat;
    public AudioClip ButtonClick;
    public AudioClip ShopBuy;
    public AudioClip QuestCompleted;
    public AudioClip[] MonsterAttack;
    public AudioClip[] RandomMonsterSounds;
    public AudioClip Quest;
    public AudioClip EatenByWorm;
    public AudioClip TakeBuff;
    public AudioClip LevelUP;
    public AudioClip MonsterExplode;






    [Header("Audio source")]
    public AudioSource sourceBackground;
    public AudioSource sourceSound;


    public static AudioManager Link { get; private set; }







    private void Awake()
    {
        // The first AudioManager to wake stays across scene loads. A later duplicate destroys its
        // GameObject at once, so its own clips and sources are never used.
        if (Link)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            Link = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public void playMenuMusic()
    {
        // Returning early when the clip is already set keeps the music from restarting each time
        // the menu is entered again.
        if (sourceBackground.clip == BackMenu)
            return;
        sourceBackground.clip = BackMenu;
        sourceBackground.Play();
    }


    public void playGameMusic()
    {
        if (sourceBackground.clip == BackGame)
            return;
        sourceBackground.clip = BackGame;
        sourceBackground.Play();
    }

    public void playEatSound()
    {
        sourceSound.clip = Eat;
        sourceSound.Play();
    }

    public void playButtonClick()
    {
        sourceSound.clip = ButtonClick;
        sourceSound.Play();
    }

    public void playMonsterAttack()
    {
        // With int arguments, Random.Range excludes its upper bound, so any index from 0 to
        // Length-1 can be picked. The array needs at least one clip.
        sourceSound.clip = MonsterAttack[Random.Range(0, MonsterAttack.Length)];
        sourceSound.Play();
    }

    public void playQuestCompleted()
    {
        sourceSound.clip = QuestCompleted;
        sourceSound.Play();
    }

    public void playTakeQuestPlatform()
    {
        sourceSound.clip = Quest;
        sourceSound.Play();
    }


    public void playWormKill()
    {
        sourceSound.clip = EatenByWorm;
        sourceSound.Play();
    }


    public void playTakeBuff()
    {
        sourceSound.clip = TakeBuff;
        sourceSound.Play();
    }

    public void playLevelUP()
    {
        sourceSound.clip = LevelUP;
        sourceSound.Play();
    }

    public void playShopBuy()
    {
        sourceSound.clip = ShopBuy;
        sourceSound.Play();
    }

    public void offSound()
    {
        // Muting leaves both sources playing silently, so onSound brings the music back at its
        // current position rather than from the start.
        sourceSound.mute = true;
        sourceBackground.mute = true;
    }


    public void onSound()
    {
        sourceSound.mute = false;
        sourceBackground.mute = false;
    }

}
