/*
 * Plays, pauses and stops sounds by name across the AudioSources on this object's children,
 * reached through the static manager set in Awake. Play first turns some generic names into a
 * random numbered variant, then plays each source whose GameObject name matches. Playing
 * "saloonTheme" also starts MusicTimer, which counts seconds and unlocks a music achievement after
 * 30. Stopping that name sets musicPlaying false, which ends the count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Audio : MonoBehaviour
{
    public static Audio manager;
    public List<AudioSource> audioList;

    private void Awake()
    {
        manager = GetComponent<Audio>();
        // Each child needs an AudioSource; its GameObject name is the key that Play, Pause and
        // Stop match.
        for (int i = 0; i < this.transform.childCount; i++) {
            audioList.Add(this.transform.GetChild(i).GetComponent<AudioSource>());
        }
    }

    private bool musicPlaying;
    /// <summary>
    /// musicTime is static, so all Audio instances share one count.
    /// </summary>
    static int musicTime = 0;
    /// <summary>
    /// Starts at 0, so the first "wScared" request always gives wScared02.
    /// </summary>
    int lastWomanScream;
    private AudioSource clipToFade;
    public void Play(string audioClipName)
    {
        // Starting the saloon theme resets the listening timer and replaces a MusicTimer still
        // counting, so only one timer raises musicTime.
        if (audioClipName == "saloonTheme") {
            musicTime = 0;
            musicPlaying = true;
            StopCoroutine("MusicTimer");
            StartCoroutine("MusicTimer");
        }
        if (audioClipName == "fart") {
            // Integer Random.Range excludes the top, so this gives fart01 to fart03; the same
            // pattern gives horse01 to horse02, ricochet00 to ricochet04 and manHit01 to manHit04.
            audioClipName = "fart0" + Random.Range(1, 4);
        }
        if (audioClipName == "horse") {
            audioClipName = "horse0" + Random.Range(1, 3);
        }
        if (audioClipName == "ricochet") {
            audioClipName = "ricochet0" + Random.Range(0, 5);
        }
        if (audioClipName == "manHit") {
            audioClipName = "manHit0" + Random.Range(1, 5);
        }
        if (audioClipName == "death") {
            // rn runs 0 to 9, and both 8 and 9 fall to manHit04, so that clip comes up twice as
            // often as each of the others.
            int rn = Random.Range(0, 10);
            if (rn == 0) {
                audioClipName = "death01";
            } else if (rn == 1) {
                audioClipName = "death02";
            } else if (rn == 2) {
                audioClipName = "death03";
            } else if (rn == 3) {
                audioClipName = "death04";
            } else if (rn == 4) {
                audioClipName = "death05";
            } else if (rn == 5) {
                audioClipName = "manHit01";
            } else if (rn == 6) {
                audioClipName = "manHit02";
            } else if (rn == 7) {
                audioClipName = "manHit03";
            } else {
                audioClipName = "manHit04";
            }
        }
        if (audioClipName == "scared") {
            int rn = Random.Range(0, 4);
            if (rn == 0) {
                audioClipName = "scared01";
            } else if (rn == 1) {
                audioClipName = "scared02";
            } else if (rn == 2) {
                audioClipName = "scared03";
            } else {
                audioClipName = "scared04";
            }
        }
        if (audioClipName == "wScared") {
            int rn = Random.Range(0, 2);
            // With only 0 and 1 possible, rerolling until rn differs from the last pick makes the
            // two clips strictly alternate.
            while (rn == lastWomanScream) {
                rn = Random.Range(0, 2);
            }
            lastWomanScream = rn;
            if (rn == 0) {
                audioClipName = "wScared01";
            } else {
                audioClipName = "wScared02";
            }
        }

        // Every source with a matching name plays, not just the first; an unknown name plays
        // nothing.
        for (int i = 0; i < audioList.Count; i++) {
            if (audioList[i].name == audioClipName) {
                audioList[i].Play();
            }
        }
    }

    public void Pause(string audioClipName)
    {
        for (int i = 0; i < audioList.Count; i++) {
            if (audioList[i] != null) {
                if (audioList[i].name == audioClipName) {
                    audioList[i].Pause();
                }
            }
        }
    }

    public void Stop(string audioClipName)
    {
        if (audioClipName == "saloonTheme") {
            musicPlaying = false;
        }
        for (int i = 0; i < audioList.Count; i++) {
            if (audioList[i] != null) {
                if (audioList[i].name == audioClipName) {
                    audioList[i].Stop();
                }
            }
        }
    }

    private IEnumerator MusicTimer()
    {
        // Ticks once per second while the theme plays; the check inside ends the loop on the 30th
        // second instead of waiting one more.
        while (musicPlaying && musicTime < 30) {
            yield return new WaitForSeconds(1);
            musicTime++;

			if (musicTime >= 30) {
                Achievements.Unlock("ACHIEVEMENT_MUSIC_LOVER_ID", null, 100);
				Debug.Log("Listened to the piano");
                musicPlaying = false;
                break;
            }

            // Stopping the theme during the wait ends the count without an unlock; musicTime keeps
            // its value until the next Play resets it.
            if (!musicPlaying) {
                break;
            }
        }

        // Resets after a completed listen so a later one starts from zero.
        if (musicTime >= 30) {
            musicTime = 0;
            musicPlaying = false;
        }
    }
}
