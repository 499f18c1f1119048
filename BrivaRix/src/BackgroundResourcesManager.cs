/*
 * Chooses a background for a level and caches what is needed to draw it. GetBackgroundId maps a
 * level id to a background id. GetPackageInfo builds or reuses a package holding the sprite, an
 * optional effect and a light or dark theme, and GetImageType sets that theme from sampled pixels.
 * The cache keeps at most three packages.
 */
using System.Collections.Generic;
using UnityEngine;

public enum BackgroundType
{
    Dark,
    Light
}

public class BackgroundResourcesManager : MonoSingleton<BackgroundResourcesManager>
{
    private class BackgroundInfoPackage
    {
        public int             ID               = 1;
        public BackgroundType  ThemeType        = BackgroundType.Dark;
        public Sprite          BackgroundImage  = null;
        public GameObject      BackgroundEffect = null;
    }

    private bool                            needChange = false;
    /// <summary>
    /// Levels per background, and the divisor in GetBackgroundId, so it must be above zero while
    /// needChange is true.
    /// </summary>
    private int                             changeLevelCount = 1;

    private List<BackgroundInfoPackage>     pool = new List<BackgroundInfoPackage>();

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// With changeLevelCount 5, levels 1-5 give 1 and level 12 gives 1 + 11 / 5 = 3. While
    /// needChange is false, every level gives 1.
    /// </summary>
    private int GetBackgroundId(int levelId)
    {
        int result = 1;

        if (needChange)
        {
            result += (levelId - 1) / changeLevelCount;
        }

        return result;
    }

    private BackgroundInfoPackage GetPackageInfo(int id)
    {
        BackgroundInfoPackage package = pool.Find(x => x.ID == id);
        if (package == null)
        {
            package = new BackgroundInfoPackage();
            // Ids are written with two digits, so 3 gives "PlayUI_Bg_03"; the effect is looked up
            // under the same name.
            string backgroundImageName  = "PlayUI_Bg_"   + id.ToString("00");
            string backgoundEffectName  = "PlayUI_Bg_"   + id.ToString("00");


            if (ResourceManager.TexturePool.ContainsKey(backgroundImageName))
            {
                package.BackgroundImage = ResourceManager.TexturePool[backgroundImageName];
            }
            else
            {
                package.BackgroundImage = ResourceManager.TexturePool["PlayUI_Bg_01"];
            }

            if (ResourceManager.EffectPool.ContainsKey(backgoundEffectName))
            {
                package.BackgroundEffect = ResourceManager.EffectPool[backgroundImageName];
            }

            if (package.BackgroundImage != null)
            {
                package.ThemeType = GetImageType(package.BackgroundImage.texture);
            }

            pool.Add(package);

            // This removes the oldest entry added; a cache hit does not reorder entries.
            if (pool.Count > 3)
            {
                pool.RemoveAt(0);
            }

        }

        return package;
    }

    /// <summary>
    /// Samples pixels (0,0) to (0,9) of the left column. A pixel counts as light only if red, green
    /// and blue all exceed 0.5, and a 5-5 tie gives Dark.
    /// </summary>
    private BackgroundType GetImageType(Texture2D image)
    {
        BackgroundType result = BackgroundType.Dark;

        int lightCountOnLine = 0;
        int darkCountOnLine = 0;
        for (int i = 0; i < 10; i++)
        {
            var color = image.GetPixel(0, i);
            if (color.r > 0.5f && color.g > 0.5f && color.b > 0.5f)
            {
                lightCountOnLine++;
            }
            else
            {
                darkCountOnLine++;
            }
        }

        result = lightCountOnLine > darkCountOnLine ? BackgroundType.Light : BackgroundType.Dark;

        return result;
    }
}
