/*
 * Contract for a movie player. Init and Term bracket its life, Load and Unload handle a file, and
 * Play, Pause and Stop control playback. Calc and RenderFrame run per frame, and output goes to
 * textures or a RawImage.
 */
using UnityEngine;
using UnityEngine.UI;

public interface ImtMovie {
    void Init(int width, int height);
    void Term();
    bool Load(string filepath);
    void Unload();
    void Play();
    void Pause(bool pause);
    void Stop();
    void Calc();
    void RenderFrame();
    float GetPlayTime();
    void SetVolume(float volume);
    bool IsPlaying();
    bool IsEnd();
    void AllocateTextures(Material material, int width, int height);
    void SetImage(RawImage image);
    void ClearScreen();
    void OnApplicationPause(bool pause);
}
