/*
 * Sets texture and anti-aliasing quality by device memory size, decides whether the CRT effect is
 * on, saves that choice under the CRTEffect preference, and then loads the splash scene. The two
 * lowest tiers force the effect off. The top tier keeps a saved choice or defaults it to on. The
 * two middle tiers defer the decision to the FPS coroutine, which measures frame rate for about a
 * second before loading the scene.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Initialization : MonoBehaviour
{
    void Start () {
        // systemMemorySize is in megabytes. masterTextureLimit 3 drops three mip levels, so
        // textures load at one eighth of their width and height.
        if (SystemInfo.systemMemorySize <= 1000)
        {
            QualitySettings.masterTextureLimit = 3;
            QualitySettings.antiAliasing = 0;

            Singleton<Manager>.Instance.crtEffect = false;

            ObscuredPrefs.SetBool("CRTEffect", Singleton<Manager>.Instance.crtEffect);

            SceneManager.LoadScene("01_Splash");
        }
        else if (SystemInfo.systemMemorySize <= 1500)
        {
            QualitySettings.masterTextureLimit = 2;
            QualitySettings.antiAliasing = 0;

            Singleton<Manager>.Instance.crtEffect = false;

            ObscuredPrefs.SetBool("CRTEffect", Singleton<Manager>.Instance.crtEffect);

            SceneManager.LoadScene("01_Splash");
        }
        else if (SystemInfo.systemMemorySize <= 2000)
        {
            QualitySettings.masterTextureLimit = 1;
            QualitySettings.antiAliasing = 0;

            // Started by name, so the string must match the coroutine method; the scene load
            // happens there instead of here.
            StartCoroutine("FPS");
        }
        else if (SystemInfo.systemMemorySize <= 2500)
        {
            QualitySettings.masterTextureLimit = 1;
            QualitySettings.antiAliasing = 2;

            StartCoroutine("FPS");
        }
        else
        {
            QualitySettings.masterTextureLimit = 0;
            QualitySettings.antiAliasing = 2;

            if(ObscuredPrefs.HasKey("CRTEffect"))
            {
                Singleton<Manager>.Instance.crtEffect = ObscuredPrefs.GetBool("CRTEffect");
            }
            else
            {
                Singleton<Manager>.Instance.crtEffect = true;
                ObscuredPrefs.SetBool("CRTEffect", Singleton<Manager>.Instance.crtEffect);
            }

            SceneManager.LoadScene("01_Splash");
        }
    }

    System.Collections.IEnumerator FPS()
    {
        float deltaTime = 0.0f;
        float timer = 0;

        while (true)
        {
            // Exponential moving average with weight 0.1, starting from zero. With steady 0.04 s
            // frames, the timer passes 1 after 26 frames, when the average is about 0.037 s, so
            // fps reads about 27 and the effect is turned off.
            deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
            float fps = 1.0f / deltaTime;
            timer += Time.deltaTime;

            if (timer > 1f)
            {
                // At or below 30 fps the effect is forced off and saved, overwriting any earlier
                // choice.
                if (fps <= 30)
                {
                    Singleton<Manager>.Instance.crtEffect = false;

                    ObscuredPrefs.SetBool("CRTEffect", Singleton<Manager>.Instance.crtEffect);
                }
                else
                {
                    if (ObscuredPrefs.HasKey("CRTEffect"))
                    {
                        Singleton<Manager>.Instance.crtEffect = ObscuredPrefs.GetBool("CRTEffect");
                    }
                    else
                    {
                        Singleton<Manager>.Instance.crtEffect = true;
                        ObscuredPrefs.SetBool("CRTEffect", Singleton<Manager>.Instance.crtEffect);
                    }
                }

                SceneManager.LoadScene("01_Splash");

                // Leaving the loop ends the coroutine after its single one-second decision.
                break;
            }

            yield return null;
        }
    }
}
